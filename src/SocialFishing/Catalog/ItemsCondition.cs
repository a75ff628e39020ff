using System.Linq;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Unlock term: the player must own every listed inventory item.
    /// </summary>
    public class ItemsCondition
    {
        public ItemsCondition(BaseInventoryItem[] items)
        {
            Items = items;
        }

        public BaseInventoryItem[] Items { get; private set; }

        public override string ToString()
        {
            return Items.Aggregate("Items:", (current, item) => current + " " + item.ID);
        }
    }
}
