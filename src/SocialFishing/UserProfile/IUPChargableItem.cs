using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// An inventory item with a number of uses left out of its catalog maximum.
    /// </summary>
    public interface IUPChargableItem
    {
        int Charge { get; set; }

        IChargableInventoryItem ChargableType { get; }
    }
}
