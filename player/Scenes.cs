// The engine's part: what each scene holds. Scene data is engine data and is not written;
// this table names the root scripts each scene holds, as strings.
using System.Collections.Generic;

public static class Scenes
{
    /// <summary>The fishing locations' scenes (the catalog's FishingLocation Scene) all hold the same scripts.</summary>
    public static readonly string[] Location = { "iGUICode_01_LohNess", "MiniGameLogicDirector", "Main Camera:Camera" };

    public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
    {
        { "startup", new[] { "StartupLogicDirector" } },
        { "login", new[] { "iGUICode_login", "AuthorizationLogicDirector" } },
        { "managementBootstrap", new[] { "iGUICode_managementBootstrap", "ManagementBootstrapLogicDirector" } },
        { "management", new[] { "iGUICode_management", "ManagementLogicDirector", "CameraSetup" } },
        { "minigameBootstrap", new[] { "iGUICode_minigameBootstrap", "MiniGameBootstrapLogicDirector" } },
        { "bugReport", new[] { "iGUICode_bugReport" } },
        { "gameSimulatorScene", new[] { "iGUICode_gameSimulatorScene" } },
        { "logWindow", new[] { "iGUICode_logWindow" } },
        { "LotteryTest", new[] { "iGUICode_LotteryTest" } },
        { "SponsorTests", new[] { "iGUICode_SponsorTests" } },
        { "levelupTest", new[] { "iGUICode_levelupTest" } },
        { "NotTest", new[] { "NotTest" } },
        { "lakeMichigan", Location },
        { "riverBank", Location },
    };
}
