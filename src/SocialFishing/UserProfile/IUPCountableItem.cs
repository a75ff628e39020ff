using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// An inventory item held as an amount of its catalog packs.
    /// </summary>
    public interface IUPCountableItem
    {
        int Amount { get; set; }

        ICountableInventoryItem CountableType { get; }
    }
}
