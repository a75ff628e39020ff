using System.Linq;
using Minigame;
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;
using iGUI;
using Xunit;

/// <summary>Go fishing from the fishery's world map, cast, reel, land the fish, and back.</summary>
public class MinigameTests
{
    static bool OnFishery()
    {
        return Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null;
    }

    /// <summary>Guest login, then world map → the north region's pin → Lake Michigan's pin → Go fishing.</summary>
    static void GoFishing(int seed)
    {
        MiniGameLogicDirector.RandomSeed = seed;
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no fishery");
        // The test's own tackle: the sponsor reel, equipped as the inventory does.
        var inventory = UserProfileManager.GetInstance().Inventory;
        inventory.AddItem(SocialFishing.Catalog.CatalogManager.Shared.InventoryManager.GetItem("inv.reel.uLightSponsorStandard"), 1);
        inventory.EquipItem(UserProfileManager.GetInstance().GetProfile().Profile.ReelAndLineItems.First(r => r.BaseItemType.ID == "inv.reel.uLightSponsorStandard"));
        GameRun.Click("worldMapButton");
        foreach (var name in new[] { "buttonToClick", "buttonToClick", "button" })
        {
            Assert.True(GameRun.CloseDialogsUntil(() => GameRun.Find<iGUIButton>(name) != null), "no " + name);
            GameRun.Click(name);
        }
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "lakeMichigan" && GameRun.Find<iGUIButton>("fisheryStrikeButton") != null), "no fishing screen");
    }

    static iGUIButton PopupButton(string popup, string label)
    {
        return GameRun.Find<iGUIPanel>(popup).GetComponentsInChildren<iGUIButton>()
            .First(b => b.transform.parent.GetComponentsInChildren<iGUILabel>().Any(l => l.label.text == label));
    }

    [Fact]
    public void CastReelAndLandAFishOfTheLocation_SellIt_AndReturnToTheFishery()
    {
        GoFishing(1);
        var manager = UserProfileManager.GetInstance();
        var profile = manager.GetProfile().Profile;
        int experience = profile.Experience, coins = profile.Coins;

        GameRun.Click("fisheryStrikeButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIKnob>("fisheryReelKnob") != null), "no bite");
        GameRun.Click("fisheryReelKnob");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("FishingResultFishPopup") != null, 90), "no fish landed");

        var lake = CatalogManager.Shared.FishingLocationsManager.GetAllFishingLocations().First(l => l.XmlModel.Scene == "lakeMichigan");
        var caught = profile.Stats.FishSpecies.Objects.Single();
        Assert.Contains(lake.XmlModel.FishSpeciesList.FishSpeciesMultiplier, m => m.FishSpeciesLink.id == caught.Species.XmlModel.id);
        Assert.True(profile.Experience > experience, "no experience for the fish");
        Assert.Equal(1, profile.Stats.FishingLocations.Objects.Single().Total);

        PopupButton("FishingResultFishPopup", "Sell").click();
        Assert.True(profile.Coins > coins, "the fish was not sold");
        Assert.True(GameRun.RunUntil(CanCast), "no next cast");
        // The knob hid with the result, which let it go: the next cast's click holds it again and reels in.
        GameRun.Click("fisheryStrikeButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIKnob>("fisheryReelKnob") != null), "no second bite");
        float line = MiniGameGUIDirector.LogicDirector.LineLength;
        GameRun.Click("fisheryReelKnob");
        Assert.True(GameRun.RunUntil(() => MiniGameGUIDirector.LogicDirector.LineLength < line - 2), "the second cast does not reel in");
        GameRun.Click("fisheryStrikeButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("continueButton") != null), "the fish was not released");
        GameRun.Click("continueButton");
        Assert.True(GameRun.RunUntil(() => CanCast() && GameRun.Find<iGUIButton>("returnButton").isClickable), "no next cast");

        // A second chum thrown in: the chum row is replaced by two, not stacked under them.
        int rows = Rows();
        foreach (var chum in new[] { "inv.fishfood.breadChum", "inv.fishfood.wormChum" })
        {
            manager.Inventory.AddItem(CatalogManager.Shared.InventoryManager.GetItem(chum), 1);
            manager.UseChumInCurrentLocation(profile.FishFoodItems.First(f => f.BaseItemType.ID == chum));
            GameRun.Frames(3);
        }
        Assert.Equal(rows + 2, Rows());
        GameRun.Click("returnButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no way back to the fishery");
        Assert.Contains(caught.Species.XmlModel.id, GameRun.Server.GetProfile(manager.GetUserID()).ToString());
    }

    static int Rows()
    {
        return Engine.Objects.Count(o => o && o.name == "locationFeature");
    }

    static bool CanCast()
    {
        var strike = GameRun.Find<iGUIButton>("fisheryStrikeButton");
        return strike != null && strike.isClickable;
    }

    static int Baits()
    {
        return MiniGameGUIDirector.LogicDirector.BaitsAmount;
    }

    /// <summary>The bad-result popup once a cast ends; its title names the result.</summary>
    static string CastUntilBadResult(bool holdTheLine)
    {
        GameRun.Click("fisheryStrikeButton");
        if (holdTheLine)
        {
            Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIKnob>("fisheryReelKnob") != null), "no bite");
            GameRun.Click("fisheryReelKnob");
        }
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("informationPopup") != null), "no bad-result popup");
        return GameRun.Find<iGUIPanel>("informationPopup").label.text;
    }

    [Fact]
    public void AFishHeavierThanThriceTheLineStrength_IsTooBig_AndTakesTheBait()
    {
        GoFishing(1);
        var reel = MiniGameGUIDirector.LogicDirector.CurrentReel;
        // The catalog's lines (5, 10) hold all but a rare catfish; this run's line holds nothing hooked
        // (the lightest, a perch at level 1, weighs 0.05), whatever the unseeded weight draw gives.
        ((ReelAndLine)reel.BaseItemType).XmlModel.LineStrength = 0.01f;
        int baits = Baits();

        Assert.Equal(Localization.Translate("IDS_DIALOG_FISHING_RESULT_TOO_BIG_TITLE"), CastUntilBadResult(false));
        Assert.Equal(baits - 1, Baits());
        Assert.Empty(UserProfileManager.GetInstance().GetProfile().Profile.Stats.FishSpecies.Objects);
        GameRun.Click("continueButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("informationPopup") == null && CanCast()), "no next cast");
    }

    [Fact]
    public void HoldingTheLineAgainstAFishStrongerThanIt_BreaksTheLine_AndTakesTheBait()
    {
        GoFishing(1);
        var director = MiniGameGUIDirector.LogicDirector;
        // The catalog's rods (power 1, 2) give way long before its lines (5, 10). This run's tackle: a rod
        // that holds, a line that a level-1 perch (0.75 at most; seed 1 hooks one first) is never too big
        // for, and perch fifty times as strong, so the held line's tension soon passes the line's strength.
        // An escape is drawn at the same odds as a break (CatchingLogic): cast again until the line breaks.
        ((Rod)director.CurrentRod.BaseItemType).XmlModel.Power = 1000;
        ((ReelAndLine)director.CurrentReel.BaseItemType).XmlModel.LineStrength = 0.25f;
        CatalogManager.Shared.FishSpeciesManager.GetFishSpecies("fish.perch").XmlModel.Strength = 50;
        string lineBroken = Localization.Translate("IDS_DIALOG_FISHING_RESULT_LINE_BROKEN_TITLE"), title = null;
        for (int cast = 0; cast < 9 && title != lineBroken; cast++)
        {
            if (title != null)
                GameRun.Click("continueButton");
            Assert.True(GameRun.RunUntil(CanCast), "no next cast");
            int baits = Baits();
            title = CastUntilBadResult(true);
            Assert.Equal(baits - 1, Baits());
        }
        Assert.Equal(lineBroken, title);
    }
}
