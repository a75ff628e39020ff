using iGUI;

namespace SocialFishing.ShopAndInventory
{
    /// <summary>
    /// An inventory entry that is not a catalog item (a fish, a fish stock, a record fish, a
    /// loot): how many, and whether it can be sold or used.
    /// </summary>
    public interface ICustomInventoryItem
    {
        bool IsCountable();

        int GetCount();

        bool IsSellable();

        void GetSellPrice(int count, out int amount, out Currency currency);

        bool IsUsable();

        bool CanUse();
    }
}
