/*
 * Marker ability that carries no data; it only supplies a fixed name string.
 */
namespace SocialFishing.Catalog
{
    public class LootCollectionUnlock
    {
        public LootCollectionUnlock()
        {
        }

        public override string ToString()
        {
            return "LootCollectionUnlock";
        }
    }
}
