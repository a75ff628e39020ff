using System;
using System.Linq;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Xunit;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

/// <summary>Issue 11: lakes, buildings and clients of the player's fishery, clicked on the site.</summary>
public class SiteTests
{
    /// <summary>A new guest on the fishery with the popups closed; the level and coins are the test's own.</summary>
    static UPProfile Fishery(int level = 1, int coins = 10)
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUIButton>("lake_lake.smallPond") != null), "no site");
        GameRun.CloseDialogsUntil(() => false, 2);
        if (GameRun.Find<iGUIButton>("lotteryCrossButton") != null) // the first start of the day
            GameRun.Click("lotteryCrossButton");
        UPProfile profile = UserProfileManager.GetInstance().GetProfile().Profile;
        profile.Level = level;
        profile.Coins = coins;
        return profile;
    }

    static JToken Saved(string path)
    {
        return GameRun.Server.GetProfile(UserProfileManager.GetInstance().GetUserID()).SelectToken(path);
    }

    /// <summary>A typed click on the element `name` inside the visible `owner` that shows the text (several carry the same names).</summary>
    static void ClickIn(string owner, string text, string name)
    {
        var element = Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == owner)
            .Where(o => o.GetComponentsInChildren<iGUILabel>().Any(l => GameRun.Visible(l) && l.label.text == text))
            .SelectMany(o => o.GetComponentsInChildren<iGUIElement>()).FirstOrDefault(e => e.name == name && GameRun.Visible(e));
        Assert.True(element != null && element.click(), "nothing to click named " + name + " in " + owner + " \"" + text + "\"");
        GameRun.Frames(3);
    }

    [Fact]
    public void BuyingALakeOnTheSitePaysItsPriceAndSavesTheLake()
    {
        UPProfile profile = Fishery(level: 5, coins: 2500);
        GameRun.Click("lake_lake.bigLake");
        ClickIn("iGUISmartPrefab_ButtonBigGreenVeryLongCurrencyObject", "2000", "Button");
        Assert.True(profile.Lakes.IsObjectExists("lake.bigLake"));
        Assert.Equal(500, profile.Coins);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("iGUISmartPrefab_NewLakeBoughtPopup") != null), "no new-lake popup");
        Assert.True(GameRun.RunUntil(() => Saved("lakes") != null && Saved("lakes").ToString().Contains("lake.bigLake")), "the lake was not saved");
    }

    [Fact]
    public void ALakeThePlayerCannotAffordIsRefused()
    {
        UPProfile profile = Fishery(level: 5, coins: 1999);
        GameRun.Click("lake_lake.bigLake");
        ClickIn("iGUISmartPrefab_ButtonBigRedVeryLongCurrencyObject", "2000", "Button");
        Assert.False(profile.Lakes.IsObjectExists("lake.bigLake"));
        Assert.Equal(1999, profile.Coins);
        Assert.NotNull(GameRun.Find<iGUIElement>("iGUISmartPrefab_ActionSheet"));
    }

    [Fact]
    public void BuyingAFishSpeciesForTheLakeAddsItsPopulation()
    {
        UPProfile profile = Fishery(level: 3, coins: 700);
        Build("Fish farm", "slot_lake.smallPond_2");
        GameRun.Click("lake_lake.smallPond");
        ClickIn("iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject", "Buy", "button");
        UPFishPopulation pike = profile.Lakes.GetObjectByIdentifier("lake.smallPond").FishPopulation.GetObjectByIdentifier("fish.pike");
        Assert.Equal(FishSpeciesAmount.small, pike.Amount);
        Assert.Equal(20, profile.Coins);
        Assert.Equal("Capacity: 3 / 3", GameRun.Label("labelCapacity"));

        // Pike and carp grow to normal after the breeding time: the pond fish collection is complete.
        foreach (UPFishPopulation population in profile.Lakes.GetObjectByIdentifier("lake.smallPond").FishPopulation.Objects)
            population.GrowthTime = population.GrowthTime.AddHours(-8);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("iGUISmartPrefab_FishCollectionCompletePopup") != null), "no collection popup");
        Assert.Equal(FishSpeciesAmount.normal, pike.Amount);
    }

    [Fact]
    public void BreedingFinishesAfterItsTime()
    {
        UPProfile profile = Fishery(level: 3, coins: 700);
        Build("Fish farm", "slot_lake.smallPond_2");
        GameRun.Click("lake_lake.smallPond");
        ClickIn("iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject", "Breed", "button");
        UPFishPopulation perch = profile.Lakes.GetObjectByIdentifier("lake.smallPond").FishPopulation.GetObjectByIdentifier("fish.perch");
        Assert.Equal(UPFishPopulation.FP_STATE.Breeding, perch.State);
        Assert.Equal(80, profile.Coins);
        GameRun.Frames(5);
        Assert.Equal(FishSpeciesAmount.normal, perch.Amount);
        perch.GrowthTime = perch.GrowthTime.AddHours(-8);
        GameRun.Frames(5);
        Assert.Equal(FishSpeciesAmount.abundant, perch.Amount);
        Assert.Equal(UPFishPopulation.FP_STATE.Idle, perch.State);
    }

    /// <summary>The player picks the building in the shop and clicks the slot on the site.</summary>
    static void Build(string building, string slot)
    {
        GameRun.Click("shopButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("iGUISmartPrefab_ShopPopup") != null), "no shop");
        ClickIn("iGUISmartPrefab_ShopItemObject", building, "button");
        GameRun.Click(slot);
        GameRun.CloseDialogsUntil(() => false, 1);
    }

    [Fact]
    public void ACafeBuiltInASlotPaysItsCoinsAfterItsPeriod()
    {
        UPProfile profile = Fishery(coins: 1000);
        Build("Cafe", "slot_field_1");
        UPBuilding cafe = profile.Field.Buildings.Objects.Single(x => x.Type.XmlModel.id == "building.cafe");
        Assert.Equal(700, profile.Coins);
        Assert.NotNull(GameRun.Find<iGUIButton>("building_field_1"));
        GameRun.Click("building_field_1");
        Assert.Equal(700, profile.Coins);
        cafe.CoinsIncomeProperty.LastTime = cafe.CoinsIncomeProperty.LastTime.AddMinutes(-60);
        GameRun.Click("building_field_1");
        Assert.Equal(720, profile.Coins);
        Assert.True(GameRun.RunUntil(() => (int)Saved("coins") == 720), "the coins were not saved");
    }


    [Fact]
    public void AClientArrivesAfterItsPeriodAndServingItGivesItsReward()
    {
        UPProfile profile = Fishery();
        UserProfileClientsManager clients = UserProfileManager.GetInstance().Clients;
        int waiting = clients.GetClientsCount();
        Assert.True(waiting < clients.GetClientsMaximumCount());
        profile.LastClient = profile.LastClient.AddMinutes(-5);
        Assert.True(GameRun.RunUntil(() => clients.GetClientsCount() == waiting + 1), "no client came");
        GameRun.Frames(3);
        var client = Engine.Objects.Where(o => o && o.name == "iGUISmartPrefab_ClientObject")
            .Select(o => o.GetComponentsInChildren<iGUIButton>().FirstOrDefault(b => b.name == "Button" && b.isClickable && GameRun.Visible(b)))
            .First(b => b != null);
        float energy = profile.Energy.Current;
        Assert.True(client.click());
        GameRun.Frames(3);
        Assert.Equal(waiting, clients.GetClientsCount());
        Assert.Contains(profile.Coins, new[] { 15, 20 });
        Assert.Equal(energy - 1, profile.Energy.Current, 2);
    }
}
