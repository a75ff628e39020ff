namespace SocialFishing.Management
{
/// <summary>
/// A building feature whose produce the player gathers.
/// </summary>
public interface IResourceGenerationFeature
{
    /// <summary>
    /// Gathers the produce; false when nothing was gathered.
    /// </summary>
    bool GatherResources();
}
}
