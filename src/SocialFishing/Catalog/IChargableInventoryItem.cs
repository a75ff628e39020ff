namespace SocialFishing.Catalog
{
    /// <summary>
    /// Item with a limited number of uses per charge.
    /// </summary>
    public interface IChargableInventoryItem
    {
        int MaxCharge { get; }
    }
}
