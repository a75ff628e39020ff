using System;

namespace SocialFishing.Management
{
/// <summary>
/// A countdown as the GUI shows it.
/// </summary>
public interface ITimerProperties
{
    bool IsReady { get; }

    TimeSpan TimeLeft { get; }

    TimeSpan TimeTotal { get; }
}
}
