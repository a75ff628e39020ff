/*
 * Field variant of UPBaseMap whose base map is always the catalog's FieldMap. The parameterless
 * constructor builds a new JMField and hands it to InitBaseMap.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPField : UPBaseMap
    {
        public UPField(JMBaseMap baseMapRaw, BaseMap baseMap) : base(baseMapRaw, baseMap)
        {
        }

        public UPField()
        {
            FieldRaw = new JMField();
            InitBaseMap(FieldRaw);
        }

        /// <summary>
        /// Only the parameterless constructor sets this; the loading constructor leaves it null.
        /// </summary>
        public JMField FieldRaw { get; private set; }

        public override BaseMap GetBaseMap()
        {
            return CatalogManager.Shared.PlayerSiteManager.FieldMap;
        }
    }
}
