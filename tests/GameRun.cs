// Test helper: runs the program as player/ does (scene table, frames, clicks), against the game server
// stand-in started in-process on a free loopback port, with preferences in a folder of the test's own.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using iGUI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    public static GameServer.Server Server;

    /// <summary>A fresh engine and preferences folder (a new device), then the scene; the server keeps its accounts.</summary>
    public static void Start(string scene = "startup", bool newDevice = true)
    {
        Engine.Reset();
        NewProcess();
        if (newDevice)
            Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Directory.CreateTempSubdirectory("prefs").FullName);
        if (Server == null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new GameServer.Server();
            Server.Start(port);
            SocialFishing.Balancer.PlayServerAddressOverride = "http://127.0.0.1:" + port;
        }
        System.Reflection.Assembly.Load("Game");
        foreach (var entry in Scenes.Table) Engine.SceneTable[entry.Key] = entry.Value;
        Engine.LoadScene(scene);
    }

    /// <summary>
    /// Each start is a new process: the game's singletons (a static field of its own class), its static
    /// flags (none starts true) and the engine objects its statics still hold from the last run are forgotten.
    /// </summary>
    static void NewProcess()
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var type in typeof(UserProfileManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (var f in type.GetFields(all).Where(f => !f.IsLiteral && !f.IsInitOnly))
                if (f.FieldType == typeof(bool)) f.SetValue(null, false); // flags: a handler installed, scene loads refused
                else if (f.FieldType == type || f.GetValue(null) is UnityEngine.Object) f.SetValue(null, null);
    }

    /// <summary>Runs frames until the condition holds; false when it never did.</summary>
    public static bool RunUntil(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            Mouse.Drag();
            Engine.Frame();
            if (condition()) return true;
            Thread.Sleep(2);
        }
        return false;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) { Mouse.Drag(); Engine.Frame(); Thread.Sleep(2); }
    }

    /// <summary>The visible element of that name, as the player's text view shows it; null when none.</summary>
    public static T Find<T>(string name) where T : iGUIElement
    {
        return Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == name)
            .SelectMany(o => o.GetComponents<T>()).FirstOrDefault(Visible);
    }

    public static bool Visible(iGUIElement e)
    {
        for (var x = e; x != null; x = x.container) if (!x || !x.enabled) return false;
        return true;
    }

    /// <summary>A typed `click NAME`: the element must be there and take the click (one that reads the mouse is pressed or let go).</summary>
    public static void Click(string name)
    {
        var element = Find<iGUIElement>(name);
        if (element != null && element.clickCallback == null && element.isClickable) Mouse.Press(element);
        else Assert.True(element != null && element.click(), "nothing to click named " + name);
    }

    /// <summary>Runs frames, closing each popup that shows (its cross button), until the condition holds.</summary>
    public static bool CloseDialogsUntil(Func<bool> condition, int seconds = 20)
    {
        return RunUntil(() =>
        {
            var cross = Find<iGUIButton>("crossButton");
            if (cross != null && cross.isClickable) cross.click();
            return condition();
        }, seconds);
    }

    public static string Label(string name)
    {
        var e = Find<iGUIElement>(name);
        return e is iGUILabel ? ((iGUILabel)e).label.text : e is iGUIButton ? ((iGUIButton)e).label.text : e is iGUIPanel ? ((iGUIPanel)e).label.text : null;
    }
}
