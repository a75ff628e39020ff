namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Marks an inventory item that can be put into the equipped items.
    /// </summary>
    public interface IUPEquippableItem
    {
    }
}
