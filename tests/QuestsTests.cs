/*
 * Tests quests end to end in the running program: the welcome quest and the catch quest with their
 * rewards, the tutorial pages opened from the main menu, and skipping a quest condition for money.
 * ToFishery and ToQuietFishery log in as a guest. The quiet variant keeps closing the lottery,
 * continue and level-up dialogs until a condition has held for 30 polls in a row, so that late
 * dialogs cannot interfere. Quest state is read from the profile's Quests and QuestsCompleted
 * collections, and UI rows are found through All, which searches only active objects.
 */
using System.Linq;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>Quests appear on their triggers, progress through the game events, are skipped for money and pay; the tutorial.</summary>
public class QuestsTests
{
    static UserProfileManager Manager { get { return UserProfileManager.GetInstance(); } }

    static bool HasQuest(string id) { return Manager.GetProfile().Profile.Quests.IsObjectExists(id); }

    static bool Done(string id) { return Manager.GetProfile().Profile.QuestsCompleted.IsObjectExists(id); }

    static void ToFishery()
    {
        LotteryAndPromotionsTests.Start(true);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        // Both the management scene and its level label are required, so the fishery has finished
        // building.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
    }

    [Fact]
    public void NewPlayersWelcomePaysOnContinue_ThenTheCatchQuestAppears_AndThreeCatchesPayItsReward()
    {
        ToFishery();
        Assert.True(GameRun.RunUntil(() =>
        {
            var lottery = GameRun.Find<iGUIButton>("lotteryCrossButton");
            // The daily lottery may cover the welcome popup, so its cross is clicked on any poll
            // where it is clickable.
            if (lottery != null && lottery.isClickable) lottery.click();
            return GameRun.Label("informationPopup") == "Welcome";
        }), "no welcome quest");
        int coins = Manager.GetProfile().Profile.Coins;
        GameRun.Click("continueButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Label("informationPopup") == "Catch your first fish"), "no intro of the next quest");
        Assert.True(Done("quest.qWelcome") && HasQuest("quest.qFishingCatchingTutorial"));
        // The welcome quest pays 10 coins on continue.
        Assert.Equal(coins + 10, Manager.GetProfile().Profile.Coins);
        GameRun.Click("continueButton");

        // What the minigame raises for each fish landed.
        var species = CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies()[0];
        // Coins and experience are read again after the welcome, so the catch quest's reward is
        // measured alone.
        coins = Manager.GetProfile().Profile.Coins;
        int experience = Manager.GetProfile().Profile.Experience;
        for (int i = 0; i < 3; i++)
            GameEventsManager.SharedInstance.OnFishWasCaught(species, false, false, 1f, null, null, null, null, null, null);
        Assert.True(GameRun.RunUntil(() => Done("quest.qFishingCatchingTutorial")), "not completed");
        int lotteryPrize = 0;
        Assert.True(GameRun.CloseDialogsUntil(() =>
        {
            // The daily lottery may show in between; what it pays is counted apart.
            var lottery = GameRun.Find<iGUIButton>("lotteryCrossButton");
            int before = Manager.GetProfile().Profile.Coins;
            if (lottery != null && lottery.isClickable) lottery.click();
            // The coin change across each lottery click is added up so the check below can allow
            // for it. For example, 100 coins plus a lottery prize of 20 gives an expected total of
            // 100+50+20.
            lotteryPrize += Manager.GetProfile().Profile.Coins - before;
            return GameRun.Find<iGUIButton>("questCompleteCrossButton") != null;
        }), "no prize screen");
        Assert.True(Done("quest.qFishingCatchingTutorial") && !HasQuest("quest.qFishingCatchingTutorial"));
        Assert.Equal(coins + 50 + lotteryPrize, Manager.GetProfile().Profile.Coins);
        Assert.Equal(experience + 10, Manager.GetProfile().Profile.Experience);
        // The next quest is triggered by the completed one.
        Assert.True(HasQuest("quest.qBuildCafe"));
    }

    static T[] All<T>() where T : Component
    {
        // Only active objects are searched, and the bool test on o also skips objects that Unity
        // has destroyed.
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    /// <summary>To the fishery, closing what it shows until the new player's quests wait and no dialog is open.</summary>
    static void ToQuietFishery()
    {
        LotteryAndPromotionsTests.Start(true);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        // Waiting is not over until the catch quest exists and no dialog is active, so later tests
        // start with a quiet screen.
        CloseAllUntil(() => HasQuest("quest.qFishingCatchingTutorial") && ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null);
    }

    /// <summary>Closes what shows until the condition has held for a while.</summary>
    static void CloseAllUntil(System.Func<bool> condition)
    {
        int held = 0;
        Assert.True(GameRun.CloseDialogsUntil(() =>
        {
            // Each poll clicks whichever of these closers is showing and clickable.
            foreach (string name in new[] { "lotteryCrossButton", "continueButton", "levelupCrossButton" })
            {
                var button = GameRun.Find<iGUIButton>(name);
                if (button != null && button.isClickable) button.click();
            }
            // held counts consecutive polls in which the scene is the fishery and the condition is
            // true. Any miss resets it to 0, so 30 polls in a row are needed, which rides out
            // dialogs that open a little later.
            held = Application.loadedLevelName == "management" && condition() ? held + 1 : 0;
            return held == 30;
        }), "the fishery did not settle");
    }

    [Fact]
    public void HelpInTheMainMenuShowsTheTutorialSections_AndTheFirstSectionsPagesInTurn()
    {
        ToQuietFishery();
        GameRun.Click("mainMenuButton");
        GameRun.Click("helpButton");
        GameRun.Frames(3);
        // The labels of the visible big blue buttons, in scene order, are the help menu's entries.
        var sections = All<iGUISmartPrefab_ButtonBigBlueInsideObject>().Where(b => GameRun.Visible(b.Button)).Select(b => b.ButtonLabel.label.text).ToArray();
        Assert.Equal(new[] { "Return", "Fishing", "Building" }, sections);

        // Single also asserts that exactly one button is labelled Fishing.
        Assert.True(All<iGUISmartPrefab_ButtonBigBlueInsideObject>().Single(b => b.ButtonLabel.label.text == "Fishing").Button.click());
        GameRun.Frames(3);
        Assert.Equal("Welcome", GameRun.Label("informationPopup"));
        GameRun.Click("continueButton");
        GameRun.Frames(3);
        Assert.Equal("Catch your first fish", GameRun.Label("informationPopup"));
        // After the section's last page, back to the list.
        GameRun.Click("continueButton");
        GameRun.Frames(3);
        // The information popup being gone shows that the last page closes it.
        Assert.Null(GameRun.Find<iGUIPanel>("informationPopup"));
        Assert.True(All<iGUISmartPrefab_ButtonBigBlueInsideObject>().Any(b => b.ButtonLabel.label.text == "Fishing" && GameRun.Visible(b.Button)));
    }

    [Fact]
    public void SkippingAConditionWithoutMoneyAlerts_AndThePickedQuestOpensAgain_AndWithMoneyTheSkipPays()
    {
        ToQuietFishery();
        // Level 2 triggers the shopping quest, whose coins condition can be skipped for 5.
        Manager.BeginUpdate();
        // Adds exactly enough experience for level 2, inside a batch so it is saved once.
        Manager.Resource.AddExperience(Manager.Resource.GetExperienceToNextLevel());
        Manager.EndUpdate();
        CloseAllUntil(() => HasQuest("quest.qShopping") && ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null);

        var shopping = All<iGUISmartPrefab_QuestObject>().Last(q => GameRun.Visible(q.Button));
        // skipRow finds the one visible condition row whose skip button is enabled. Single fails
        // if there are none or several.
        System.Func<iGUISmartPrefab_QuestCellObject> skipRow = () => All<iGUISmartPrefab_QuestCellObject>().Single(c => GameRun.Visible(c.Button) && c.gizmoButtonSkip.enabled);
        Assert.True(shopping.Button.click());
        Assert.Equal("Go shopping", GameRun.Label("questInfo3Popup"));
        Assert.True(skipRow().Button.click());
        Assert.Equal(Localization.Translate("IDS_NO_ENOUGH_MONEY"), GameRun.Label("warningTextLabel"));
        // The first visible button of the warning closes it. The quest popup must then be active
        // again, not passive.
        Assert.True(All<iGUISmartPrefab_WarningPopup>().SelectMany(w => w.GetComponentsInChildren<iGUIButton>()).First(GameRun.Visible).click());
        GameRun.Frames(3);
        Assert.False(GameRun.Find<iGUIPanel>("questInfo3Popup").passive);
        GameRun.Click("questInfo3CrossButton");
        GameRun.Frames(3);

        Assert.True(shopping.Button.click());
        GameRun.Frames(3);
        Assert.Equal("Go shopping", GameRun.Label("questInfo3Popup"));
        Manager.BeginUpdate();
        // 7 shiners with a skip cost of 5 leaves 2, which the assert after the click expects.
        Manager.Resource.ChangeMoney(7);
        Manager.EndUpdate();
        var row = skipRow();
        Assert.True(row.Button.click());
        Assert.Equal(2, Manager.GetProfile().Profile.Money);
        // The skipped row shows its done image and disables its skip button, while the quest stays
        // open for its other condition.
        Assert.True(row.imageDone.enabled && !row.gizmoButtonSkip.enabled);
        Assert.True(HasQuest("quest.qShopping"), "the other condition is still open");
    }
}
