/*
 * Loads the developer scenes by name and presses their GUI buttons, checking the scene changes and
 * popups they produce. The constructor and Dispose both reset two private static fields by
 * reflection. As a result, every test starts and ends with scene loading allowed and no
 * GameEventsManager instance. The popup test walks a table of space-separated cases and reloads a
 * scene only when a case's scene differs from the previous one. It counts smart-prefab objects
 * before and after each popup to prove the popup leaves nothing behind.
 */
using System.Linq;
using iGUI;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>The developer scenes, opened by name and driven by their buttons.</summary>
public class DeveloperScenesTests : System.IDisposable
{
    /// <summary>
    /// Runs the reset before each test as well, since an earlier test in the same process may have
    /// left the latch set.
    /// </summary>
    public DeveloperScenesTests() { Dispose(); }

    /// <summary>The bug report latches scene loading and game events stay subscribed for the process; a new test is a new program.</summary>
    public void Dispose()
    {
        // Clears the latch through its private static field; if the field were absent, GetField
        // would return null and the SetValue call would throw.
        typeof(SocialFishing.SceneLoader).GetField("m_preventFutureSceneLoading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        // Setting the singleton field to null drops the old instance along with the handlers
        // subscribed to it.
        typeof(SocialFishing.GameEventsManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void TheSimulatorLaunchesTheMinigameAtItsLocationWithItsProfile()
    {
        GameRun.Start("gameSimulatorScene");
        // Maps the scene name tropico to the location scene in the engine's table, so loading
        // tropico resolves to that scene.
        Engine.SceneTable["tropico"] = Scenes.Location;
        GameRun.Frames(2);
        var simulator = iGUICode_gameSimulatorScene.getInstance();
        // The simulator's profile must already hold building 3 before the launch.
        Assert.NotNull(simulator.sfUser.Profile.Field.Buildings.GetObjectByIdentifier(3));
        GameRun.Click("button1");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "tropico"), "no minigame");
        Assert.Equal("location.lakeMichigan", SocialFishing.SceneLoader.GameParams.Location.XmlModel.id);
        // The manager's current profile is the simulator's own user object.
        Assert.Same(simulator.sfUser, UserProfileManager.GetInstance().GetProfile());
    }

    [Fact]
    public void TheSimulatorsSceneButtonsOpenTheLogWindowAndTheLogin()
    {
        GameRun.Start("gameSimulatorScene");
        GameRun.Frames(2);
        GameRun.Click("button6");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "logWindow"));
        GameRun.Click("button1");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "gameSimulatorScene"));
        GameRun.Click("button4");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
    }

    [Fact]
    public void TheLotteryTestShowsItsPopupWithTheCatalogsSixthDayPrize()
    {
        GameRun.Start("LotteryTest");
        GameRun.Frames(2);
        // Popup must be among the scene's GUI buttons before a pending click on it is queued.
        Assert.Contains("Popup", Engine.GuiButtons);
        Engine.PendingGuiClick = "Popup";
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("lotteryPopup") != null), "no lottery popup");
        var prize = CatalogManager.Shared.LotteryPrizesManager.GetLotteryPrizeForDaysInRow(6)[0].Reward;
        // The label shows the coin prize when it is positive and the money prize otherwise.
        Assert.Equal(prize.XmlModel.Coins > 0 ? prize.XmlModel.Coins.ToString() : prize.XmlModel.Money.ToString(), GameRun.Label("labelName"));
    }

    /// <summary>
    /// Counts live engine objects that carry a SmartObjectBase; the object's bool check skips
    /// destroyed ones.
    /// </summary>
    static int Prefabs() { return Engine.Objects.Count(o => o && o.GetComponent<SmartObjectBase>()); }

    /// <summary>Each popup goes, with its script's element, by each of its buttons, so the next one is alone; a sponsor's popup opened from the list goes and leaves the list.</summary>
    [Fact]
    public void EachPopupOfTheDeveloperScenesClosesByEachOfItsButtons()
    {
        string scene = null;
        // Each case reads: scene, GUI button that opens the popup (underscore for space), popup
        // element, then the closing button. The list case instead has a list button, a child
        // popup, the child's closer and finally the list's closer.
        foreach (var testCase in new[] { "LotteryTest Popup lotteryPopup lotteryCrossButton", "LotteryTest Popup lotteryPopup lotteryShareButton",
            "SponsorTests SponsorInfoPopup sponsorInfoPopup sponsorCrossButton", "SponsorTests SponsorInfoPopup sponsorInfoPopup sponsorContinueButton",
            "SponsorTests SponsorSharePopup sponsorInfoPopup sponsorCrossButton", "SponsorTests SponsorSharePopup sponsorInfoPopup sponsorContinueButton",
            "SponsorTests Sponsors_Panel sponsorsListPopup button sponsorInfoPopup sponsorCrossButton crossButton",
            "levelupTest LevelupPopup levelupPopup levelupCrossButton", "levelupTest LevelupPopup levelupPopup levelupShareButton" })
        {
            var steps = testCase.Split(' ');
            // A new scene starts only when the case's scene changes, so consecutive cases share
            // one load.
            if (scene != steps[0]) { GameRun.Start(scene = steps[0]); GameRun.Frames(2); }
            int prefabs = Prefabs();
            // Sponsors_Panel becomes Sponsors Panel here, because the case string is split on
            // spaces.
            Engine.PendingGuiClick = steps[1].Replace('_', ' ');
            Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>(steps[2]) != null), "no " + steps[2]);
            // Only the list case has more than four steps; it has seven.
            if (steps.Length > 4)
            {
                GameRun.Click(steps[3]);
                Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>(steps[4]) != null), "no " + steps[4]);
                GameRun.Click(steps[5]);
                // The child popup must be gone while the list stays open.
                Assert.True(GameRun.RunUntil(() => !Engine.Objects.Any(o => o && o.name == steps[4])), steps[5] + " left " + steps[4]);
                Assert.NotNull(GameRun.Find<iGUIElement>(steps[2]));
            }
            GameRun.Click(steps[steps.Length - 1]);
            // The last step closes the popup. The smart-prefab count must then return to its value
            // from before the popup opened, so nothing the popup made remains.
            Assert.True(GameRun.RunUntil(() => Prefabs() == prefabs && !Engine.Objects.Any(o => o && o.name == steps[2])), steps[steps.Length - 1] + " left " + steps[2]);
        }
    }
}
