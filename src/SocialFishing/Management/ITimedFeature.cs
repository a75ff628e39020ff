namespace SocialFishing.Management
{
/// <summary>
/// A building feature that runs on a timer.
/// </summary>
public interface ITimedFeature
{
    ITimerProperties Timer { get; }
}
}
