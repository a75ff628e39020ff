/*
 * Runs the game inside the test process through GameRun, points its analytics server URL at a
 * loopback collector, and checks the Measurement Protocol fields of the hits that collector
 * records. One collector lives for the whole process, so each test counts the hits it already
 * holds and searches only past that count. The constructor and Dispose both reset two static
 * fields by reflection, so every test starts with scene loading allowed and with no events manager
 * left from an earlier test. Collector must run after GameRun.Start in each test, so that its URL
 * replaces the settings the start has just loaded.
 */
using SocialFishing;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using IxleNor.Statistics.Google;
using UnityEngine;
using Xunit;

/// <summary>Game analytics posted to the collector stand-in.</summary>
public class AnalyticsTests : System.IDisposable
{
    /// <summary>
    /// Resetting on construction as well clears anything left by an earlier run in this process,
    /// not only by this class's own tests.
    /// </summary>
    public AnalyticsTests() { Dispose(); }

    /// <summary>The bug report latches scene loading and game events stay subscribed for the process; a new test is a new program.</summary>
    public void Dispose()
    {
        // Clearing this latch lets scenes load again after a test such as
        // NoEventGoesOutWithoutTheClientId has left the game in its bug report.
        typeof(SocialFishing.SceneLoader).GetField("m_preventFutureSceneLoading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        // Setting s_instance to null means the next run does not find the instance, and its
        // subscriptions, left by an earlier test.
        typeof(GameEventsManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// The server is created once per process, and s_port keeps its port so the URL can be rebuilt
    /// on every call.
    /// </summary>
    static Collector.CollectorServer s_collector;
    static int s_port;

    static Collector.CollectorServer Collector()
    {
        if (s_collector == null)
        {
            // Port 0 makes the system pick a free loopback port; the probe is stopped at once so
            // the collector can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = s_port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s_collector = new Collector.CollectorServer();
            s_collector.Start(port);
        }
        // The settings are read anew at each start of the program.
        GoogleAnaliticsConfiguration.GetInstance().ServerUrl = "http://127.0.0.1:" + s_port + "/collect";
        return s_collector;
    }

    /// <summary>
    /// Gives true when any hit after the first from hits has ea (event action) equal to action; for
    /// example, with from = 12 the twelve hits received earlier are skipped.
    /// </summary>
    static bool Got(int from, string action)
    {
        return Collector().Received.Skip(from).Any(f => f.ContainsKey("ea") && f["ea"] == action);
    }

    /// <summary>
    /// Each wait fails the test with its message if RunUntil gives false, first for the guest
    /// button and then for the management level.
    /// </summary>
    static void GuestLogin()
    {
        GameRun.Start();
        // This call follows GameRun.Start so that the URL it sets overrides the one the start has
        // read.
        Collector();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUI.iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management"), "no fishery");
    }

    /// <summary>The lake popup's buy button: the "Button" under its buyButtonGizmo.</summary>
    static iGUI.iGUIButton BuyButton()
    {
        // Every active object named Button is searched, and the result is null until the popup
        // shows a visible button whose container's container is buyButtonGizmo.
        return Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == "Button").SelectMany(o => o.GetComponents<iGUI.iGUIButton>())
            .FirstOrDefault(b => GameRun.Visible(b) && b.container && b.container.container && b.container.container.name == "buyButtonGizmo");
    }

    [Fact]
    public void GuestLoginSendsTheLaunchWithItsDimensions()
    {
        // The count is taken before login because the launch hit is sent during login and must
        // fall after it.
        int before = Collector().Received.Count;
        GuestLogin();
        Assert.True(GameRun.RunUntil(() => Got(before, "launch")), "no launch event");
        var launch = Collector().Received.Skip(before).First(f => f.ContainsKey("ea") && f["ea"] == "launch");
        // These are the fields every hit needs: protocol version, tracking id, client id, hit
        // type, app name, app version and event category.
        foreach (var k in new[] { "v", "tid", "cid", "t", "an", "av", "ec" }) Assert.Contains(k, launch.Keys);
        Assert.Equal("common", launch["ec"]);
        Assert.Equal("UA-00000000-1", launch["tid"]);
        // The client id is sent as the MD5 sum of the user id, never as the raw id.
        Assert.Equal(IxleNor.Common.StringHelper.Md5Sum(UserProfileManager.GetInstance().GetUserID()), launch["cid"]);
        Assert.Equal("Undefined", launch["cd9"]);
        Assert.Equal("1", launch["cd12"]);
        // On failure the message lists every key, so a missing custom dimension can be seen at
        // once.
        Assert.True(launch.Keys.Count(k => k.StartsWith("cd")) >= 9, string.Join(",", launch.Keys));
    }

    [Fact]
    public void BuyingALakeSendsItsCategoryActionLabelAndPrice()
    {
        GuestLogin();
        var profile = UserProfileManager.GetInstance().GetProfile().Profile;
        // Level and coins are raised before the lake appears; the 2000 coins charged later must
        // fit within the 5000.
        profile.Level = 5;
        profile.Coins = 5000;
        int before = Collector().Received.Count;
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUI.iGUIButton>("lake_lake.bigLake") != null));
        // After 30 frames, dialogs are closed until no crossButton is left, so the click on the
        // lake reaches it.
        GameRun.Frames(30);
        Assert.True(GameRun.CloseDialogsUntil(() => GameRun.Find<iGUI.iGUIButton>("crossButton") == null));
        GameRun.Click("lake_lake.bigLake");
        iGUI.iGUIButton buy = null;
        Assert.True(GameRun.RunUntil(() => (buy = BuyButton()) != null), "no lake popup");
        Assert.True(buy.click());
        Assert.True(GameRun.RunUntil(() => Got(before, "coins_spent_for_purchase")), "no purchase event");
        var bought = Collector().Received.Skip(before).First(f => f.ContainsKey("ea") && f["ea"] == "coins_spent_for_purchase");
        Assert.Equal("shop", bought["ec"]);
        Assert.Equal("lake.bigLake", bought["el"]);
        // The collector keeps values as text, so the price is compared as the string "2000".
        Assert.Equal("2000", bought["ev"]);
        Assert.True(profile.Lakes.IsObjectExists("lake.bigLake"));
    }

    [Fact]
    public void NoEventGoesOutWithoutTheClientId()
    {
        GuestLogin();
        // Once the client id is cleared, the lake event must throw instead of sending a hit
        // without cid.
        GoogleAnaliticsConfiguration.GetInstance().ClientId = null;
        int before = Collector().Received.Count;
        var lake = SocialFishing.Catalog.CatalogManager.Shared.PlayerSiteManager.GetLake("lake.bigLake");
        // The handler is called directly on the shared manager so that the throw reaches this
        // assert.
        Assert.ThrowsAny<System.Exception>(() => SocialFishing.GameEventsManager.SharedInstance.OnLakeWasBought(lake));
        GameRun.Frames(50);
        Assert.Equal(before, Collector().Received.Count);
        // The game still ends in its bug report scene, which is why Dispose clears the scene
        // loading latch for later tests.
        Assert.Equal("bugReport", Application.loadedLevelName);
    }
}
