using System.Linq;
using Minigame;
using SocialFishing.Catalog;
using UnityEngine;
using iGUI;
using Xunit;

/// <summary>Issue 15: go fishing from the fishery's world map, cast, reel, land the fish, and back.</summary>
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

    /// <summary>Presses the reel knob as the player's typed click does (the knob reads the mouse itself).</summary>
    static void Press(string name)
    {
        var e = GameRun.Find<iGUIElement>(name);
        Assert.True(e != null && e.isClickable, "nothing to press named " + name);
        Engine.PendingMouseEvent = new Event { type = EventType.MouseDown, mousePosition = new Vector2(e.rect.x, e.rect.y) };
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
        PlayerPrefs.SetInt("AutoReel", 1);

        GameRun.Click("fisheryStrikeButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIKnob>("fisheryReelKnob") != null), "no bite");
        Press("fisheryReelKnob");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("FishingResultFishPopup") != null, 90), "no fish landed");

        var lake = CatalogManager.Shared.FishingLocationsManager.GetAllFishingLocations().First(l => l.XmlModel.Scene == "lakeMichigan");
        var caught = profile.Stats.FishSpecies.Objects.Single();
        Assert.Contains(lake.XmlModel.FishSpeciesList.FishSpeciesMultiplier, m => m.FishSpeciesLink.id == caught.Species.XmlModel.id);
        Assert.True(profile.Experience > experience, "no experience for the fish");
        Assert.Equal(1, profile.Stats.FishingLocations.Objects.Single().Total);

        PopupButton("FishingResultFishPopup", "Sell").click();
        Assert.True(profile.Coins > coins, "the fish was not sold");
        GameRun.Frames(3);
        Assert.NotNull(GameRun.Find<iGUIButton>("fisheryStrikeButton"));
        GameRun.Click("returnButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no way back to the fishery");
        Assert.Contains(caught.Species.XmlModel.id, GameRun.Server.GetProfile(manager.GetUserID()).ToString());
    }
}
