/*
 * Tests the crash report and the session emergencies by causing them: a script that throws, a test
 * server that stops answering, and sessions the server ends. Because a new test is a new program,
 * the constructor and Dispose reset process-wide statics through reflection, and restart the
 * server if a test stopped it. The outage test reaches into the management director's emergency
 * handler and moves its first-failure time backwards, so the timed stages follow one another
 * without waiting. Alerts are read through warningTextLabel and answered by clicking the button
 * whose label matches the given text.
 */
using System.Linq;
using iGUI;
using SocialFishing;
using UnityEngine;
using Xunit;

/// <summary>The crash report and the session emergencies, from their causes.</summary>
public class SessionEmergencyTests : System.IDisposable
{
    /// <summary>A script whose Update throws, as a fault in the game's code would.</summary>
    public class FaultyScript : MonoBehaviour
    {
        void Update() { throw new System.InvalidOperationException("fault in a script"); }
    }

    /// <summary>
    /// The constructor runs the same reset as Dispose. m_serverStopped is still false here, so only
    /// the statics are cleared.
    /// </summary>
    public SessionEmergencyTests() { Dispose(); }

    /// <summary>The bug report latches scene loading and game events stay subscribed for the process; a new test is a new program.</summary>
    public void Dispose()
    {
        typeof(SceneLoader).GetField("m_preventFutureSceneLoading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        typeof(GameEventsManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // The server is restarted on its same port only when a test stopped it and did not get to
        // restart it.
        if (m_serverStopped) GameRun.Server.Start(GameRun.Server.Port);
    }

    bool m_serverStopped;

    static string Alert()
    {
        var label = GameRun.Find<iGUILabel>("warningTextLabel");
        // Returns null when no alert is showing.
        return label != null ? label.label.text : null;
    }

    /// <summary>Clicks the alert's button of that label, as `click` on it would.</summary>
    static void ClickAlertButton(string label)
    {
        // Alert buttons are objects named Button, and the one chosen has a ButtonLabel with the
        // given text in its container. First throws when none of them is visible.
        var button = Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == "Button").SelectMany(o => o.GetComponents<iGUIButton>())
            .First(b => GameRun.Visible(b) && b.container.GetComponentsInChildren<iGUILabel>().Any(l => l.name == "ButtonLabel" && l.label.text == label));
        Assert.True(button.click());
    }

    static void GuestOnFishery()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
        // Dialogs are closed until neither a cross button nor an alert remains.
        Assert.True(GameRun.CloseDialogsUntil(() => GameRun.Find<iGUIButton>("crossButton") == null && Alert() == null));
    }

    [Fact]
    public void AFaultInAScriptShowsTheCrashReport_SendsTheLog_AndNothingLoadsAfter()
    {
        // A new program installs the handler again (an engine reset drops it; the static flag stays).
        typeof(ExceptionsHandlerInitializer).GetField("m_installed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        // The count is taken first, so only a report sent after the fault is checked.
        int reports = GameRun.Server.LogReports.Count;
        new GameObject("faulty").AddComponent<FaultyScript>();
        Assert.True(GameRun.RunUntil(() => Alert() == Localization.Translate("IDS_CRASH_MESSAGE")), "no crash report");
        Assert.Equal("bugReport", Application.loadedLevelName);
        Assert.True(GameRun.RunUntil(() => GameRun.Server.LogReports.Count > reports), "no log report sent");
        var report = global::Collector.CollectorServer.ParseForm(GameRun.Server.LogReports.Last());
        // The fault happens on the login screen, before any login, so the report carries
        // not_authorized.
        Assert.Equal("not_authorized", report["user_id"]);
        Assert.Contains("fault in a script", report["log"]);

        // A load requested after the crash report is ignored: ten frames later the scene is still
        // bugReport.
        SceneLoader.LoadLoginLevel(new SceneLoader.LoginSceneParams());
        GameRun.Frames(10);
        Assert.Equal("bugReport", Application.loadedLevelName);
        ClickAlertButton(Localization.Translate("IDS_QUIT"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheServerGoingAwayOffersToPlayOffline_AndAfterTenMinutesLogsOutToTheLoginScene()
    {
        GuestOnFishery();
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        var handler = typeof(ManagementLogicDirector).GetField("m_emergencyHandler", flags).GetValue(Object.FindObjectOfType(typeof(ManagementLogicDirector)));
        var failTime = handler.GetType().GetField("m_firstRequestFailTime", flags);
        // The retry interval is shortened, so failing requests are repeated soon after the server
        // stops.
        handler.GetType().GetField("m_networkRequestRepeatTime", flags).SetValue(handler, 100L);
        GameRun.Server.Stop();
        // The flag lets Dispose restart the server if the test fails before it does.
        m_serverStopped = true;
        UserProfileManager.GetInstance().UpdateProfile();
        // The player goes on playing, and each change is saved, until a save finds the server gone.
        Assert.True(GameRun.RunUntil(() =>
        {
            if (Time.frameCount % 500 == 0) UserProfileManager.GetInstance().UpdateProfile();
            // MaxValue means no failed request has been recorded yet.
            return (System.DateTime)failTime.GetValue(handler) != System.DateTime.MaxValue;
        }), "no lost connection");
        // The outage's clock moved on instead of waiting: past the panic period (120 s), then past the logout (600 s).
        failTime.SetValue(handler, System.DateTime.Now.AddSeconds(-121));
        Assert.True(GameRun.RunUntil(() => Alert() == Localization.Translate("IDS_LOST_CONNECTION_PLAY_OFFLINE")), "no lost-connection screen");
        ClickAlertButton(Localization.Translate("IDS_CONTINUE"));
        GameRun.Frames(5);
        Assert.Equal("management", Application.loadedLevelName);
        failTime.SetValue(handler, System.DateTime.Now.AddSeconds(-601));
        Assert.True(GameRun.RunUntil(() => Alert() == Localization.Translate("IDS_EMERGENCY_LOGOUT")), "no emergency logout screen");
        // The server comes back before OK is clicked, so the login that follows can succeed.
        GameRun.Server.Start(GameRun.Server.Port);
        m_serverStopped = false;
        ClickAlertButton(Localization.Translate("IDS_OK"));
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        Assert.Equal("login", Application.loadedLevelName);
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery after logging in again");
        // An emergency logout leads back to login, and never to quitting the program.
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void AnExpiredSessionSaysSoAndQuits()
    {
        GuestOnFishery();
        // Sessions are ended on the server, so the save that follows meets an expired session.
        GameRun.Server.EndSessions();
        UserProfileManager.GetInstance().UpdateProfile();
        Assert.True(GameRun.RunUntil(() => Alert() == Localization.Translate("IDS_SESSION_EXPIRED")), "no session-expired alert");
        ClickAlertButton(Localization.Translate("IDS_QUIT"));
        Assert.True(Engine.QuitRequested);
    }
}
