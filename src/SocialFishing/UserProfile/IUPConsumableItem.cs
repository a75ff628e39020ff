namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Marks an inventory item that is used up when used.
    /// </summary>
    public interface IUPConsumableItem
    {
    }
}
