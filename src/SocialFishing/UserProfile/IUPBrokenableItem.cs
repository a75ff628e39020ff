namespace SocialFishing.UserProfile
{
    /// <summary>
    /// An inventory item that can break and be fixed.
    /// </summary>
    public interface IUPBrokenableItem
    {
        bool Broken { get; set; }
    }
}
