/*
 * A rod for bots. It is built from a fixed catalog rod entry but reports its own length instead.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace Minigame
{
    public class UPRodBot : UPRod
    {
        public UPRodBot( float length ) : base( CatalogManager.Shared.InventoryManager.GetRod( "inv.rod.uLightBasic" ), false )
        {
            m_length = length;
        }

        public override float Length
        {
            get { return m_length; }
        }

        private float m_length;
    }
}
