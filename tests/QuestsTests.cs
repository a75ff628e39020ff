using System.Linq;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>Issue 12: quests appear on their triggers, progress through the game events, are skipped for money and pay; the tutorial.</summary>
public class QuestsTests
{
    static UserProfileManager Manager { get { return UserProfileManager.GetInstance(); } }

    static bool HasQuest(string id) { return Manager.GetProfile().Profile.Quests.IsObjectExists(id); }

    static bool Done(string id) { return Manager.GetProfile().Profile.QuestsCompleted.IsObjectExists(id); }

    static void ToFishery()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
    }

    [Fact]
    public void NewPlayersWelcomePaysOnContinue_ThenTheCatchQuestAppears_AndThreeCatchesPayItsReward()
    {
        ToFishery();
        Assert.True(GameRun.RunUntil(() =>
        {
            var lottery = GameRun.Find<iGUIButton>("lotteryCrossButton");
            if (lottery != null && lottery.isClickable) lottery.click();
            return GameRun.Label("informationPopup") == "Welcome";
        }), "no welcome quest");
        int coins = Manager.GetProfile().Profile.Coins;
        GameRun.Click("continueButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Label("informationPopup") == "Catch your first fish"), "no intro of the next quest");
        Assert.True(Done("quest.qWelcome") && HasQuest("quest.qFishingCatchingTutorial"));
        Assert.Equal(coins + 10, Manager.GetProfile().Profile.Coins);
        GameRun.Click("continueButton");

        // What the minigame raises for each fish landed.
        var species = CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies()[0];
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
            lotteryPrize += Manager.GetProfile().Profile.Coins - before;
            return GameRun.Find<iGUIButton>("questCompleteCrossButton") != null;
        }), "no prize screen");
        Assert.True(Done("quest.qFishingCatchingTutorial") && !HasQuest("quest.qFishingCatchingTutorial"));
        Assert.Equal(coins + 50 + lotteryPrize, Manager.GetProfile().Profile.Coins);
        Assert.Equal(experience + 10, Manager.GetProfile().Profile.Experience);
        // The next quest is triggered by the completed one.
        Assert.True(HasQuest("quest.qBuildCafe"));
    }
}
