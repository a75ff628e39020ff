namespace SocialFishing.Catalog
{
    /// <summary>
    /// Item bought and stored in units; one purchase gives PackSize units.
    /// </summary>
    public interface ICountableInventoryItem
    {
        int PackSize { get; }
    }
}
