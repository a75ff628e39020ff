/*
 * Plays the management site as a guest at a chosen level and coin balance to check buying lakes
 * and fish, breeding, removing and adding fish, and income from buildings and clients. Fishery
 * logs in, closes the opening popups, then overwrites level and coins and pushes them with
 * UpdateProfile, so every price below is traced from a known balance. Actions go through typed
 * clicks: ClickIn picks an element inside a named owner told apart by its visible text,
 * ClickInCell does the same inside a lake cell, and Build buys a building in the shop and places
 * it in a slot. Timers are advanced by moving stored last times back rather than by waiting, and
 * Saved queries the server's copy of the profile with a JSON path.
 */
using System;
using System.Linq;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Xunit;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

/// <summary>Lakes, buildings and clients of the player's fishery, clicked on the site.</summary>
public class SiteTests
{
    /// <summary>A new guest on the fishery with the popups closed; the level and coins are the test's own.</summary>
    static UPProfile Fishery(int level = 1, int coins = 10)
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        // The site is ready once the starting pond's lake button exists, not only when the scene
        // name matches.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUIButton>("lake_lake.smallPond") != null), "no site");
        // The player closes what shows by itself: quests, what's new, the day's lottery, then the level-up.
        CloseShown(3);
        // Level and coins are set only after the first popups are closed; UpdateProfile then
        // applies them, and the short second pass closes what that change brings up.
        UPProfile profile = UserProfileManager.GetInstance().GetProfile().Profile;
        profile.Level = level;
        profile.Coins = coins;
        UserProfileManager.GetInstance().UpdateProfile();
        CloseShown(1);
        return profile;
    }

    static void CloseShown(int seconds)
    {
        GameRun.RunUntil(() =>
        {
            foreach (string name in new[] { "crossButton", "lotteryCrossButton", "levelupCrossButton" })
            {
                var button = GameRun.Find<iGUIButton>(name);
                if (button != null && button.isClickable) button.click();
            }
            // The predicate never succeeds, so RunUntil keeps clicking close buttons for the whole
            // given time instead of stopping at the first quiet moment; its result is ignored.
            return false;
        }, seconds);
    }

    static JToken Saved(string path)
    {
        // SelectToken returns null when the path is not in the stored profile, which the tests'
        // waits treat as not saved yet.
        return GameRun.Server.GetProfile(UserProfileManager.GetInstance().GetUserID()).SelectToken(path);
    }

    /// <summary>A typed click on the element `name` inside the visible `owner` that shows the text (several carry the same names).</summary>
    static void ClickIn(string owner, string text, string name)
    {
        // Several owners share one name, so only those holding a visible label with exactly the
        // text are searched, and within them the first visible element with the given name is
        // clicked. For example, the owner name with text 2000 picks the lake's price button.
        var element = Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == owner)
            .Where(o => o.GetComponentsInChildren<iGUILabel>().Any(l => GameRun.Visible(l) && l.label.text == text))
            .SelectMany(o => o.GetComponentsInChildren<iGUIElement>()).FirstOrDefault(e => e.name == name && GameRun.Visible(e));
        // The failure message names the owner, text and element, since all three narrow the
        // search.
        Assert.True(element != null && element.click(), "nothing to click named " + name + " in " + owner + " \"" + text + "\"");
        GameRun.Frames(3);
    }

    [Fact]
    public void BuyingALakeOnTheSitePaysItsPriceAndSavesTheLake()
    {
        UPProfile profile = Fishery(level: 5, coins: 2500);
        GameRun.Click("lake_lake.bigLake");
        // The big lake's price is 2000 here: from 2500 coins the balance must be 500, with the
        // lake in the profile.
        ClickIn("iGUISmartPrefab_ButtonBigGreenVeryLongCurrencyObject", "2000", "Button");
        Assert.True(profile.Lakes.IsObjectExists("lake.bigLake"));
        Assert.Equal(500, profile.Coins);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("newLakeBoughtPopup") != null), "no new-lake popup");
        // The save is awaited rather than checked once; the lakes token must exist and name the
        // new lake.
        Assert.True(GameRun.RunUntil(() => Saved("lakes") != null && Saved("lakes").ToString().Contains("lake.bigLake")), "the lake was not saved");
    }

    [Fact]
    public void OnASmallScreenTheLakeIsBoughtThroughTheSmallLakePopup()
    {
        // The variable is set before Fishery starts the game and cleared in finally, since
        // environment variables are shared by the whole process and would reach later tests.
        Environment.SetEnvironmentVariable("GAME_SCREEN", "640x480");
        try
        {
            UPProfile profile = Fishery(level: 5, coins: 2500);
            GameRun.Click("lake_lake.bigLake");
            // The small-screen variant is told apart by the iGUISmartPrefab_LakePopupSmallScreen
            // component on lakePopup.
            Assert.NotNull(GameRun.Find<iGUIElement>("lakePopup").GetComponent<iGUISmartPrefab_LakePopupSmallScreen>());
            ClickIn("iGUISmartPrefab_ButtonBigGreenVeryLongCurrencyObject", "2000", "Button");
            Assert.True(profile.Lakes.IsObjectExists("lake.bigLake"));
            Assert.Equal(500, profile.Coins);
            Assert.StartsWith("Cap: ", GameRun.Label("labelCapacity"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SCREEN", null);
        }
    }

    [Fact]
    public void ALakeThePlayerCannotAffordIsRefused()
    {
        UPProfile profile = Fishery(level: 5, coins: 1999);
        GameRun.Click("lake_lake.bigLake");
        // With 1999 coins, one short of the price, the price button is the red variant; clicking
        // it buys nothing, keeps the balance and shows an action sheet.
        ClickIn("iGUISmartPrefab_ButtonBigRedVeryLongCurrencyObject", "2000", "Button");
        Assert.False(profile.Lakes.IsObjectExists("lake.bigLake"));
        Assert.Equal(1999, profile.Coins);
        Assert.NotNull(GameRun.Find<iGUIElement>("iGUISmartPrefab_ActionSheet"));
    }

    [Fact]
    public void BuyingAFishSpeciesForTheLakeAddsItsPopulation()
    {
        UPProfile profile = Fishery(level: 3, coins: 700);
        // Build spends part of the 700 coins; after it and the pike purchase 20 coins remain, and
        // the pond shows three of its three places.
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
        // The popup is awaited because growth is applied by the game's own update after the times
        // are moved back.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("fishCollectionPopup") != null), "no collection popup");
        Assert.Equal(FishSpeciesAmount.normal, pike.Amount);
    }

    [Fact]
    public void BreedingFinishesAfterItsTime()
    {
        UPProfile profile = Fishery(level: 3, coins: 700);
        Build("Fish farm", "slot_lake.smallPond_2");
        GameRun.Click("lake_lake.smallPond");
        // Breed on the pond starts perch breeding; from 700 coins, after the fish farm and the
        // breeding, 80 remain.
        ClickIn("iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject", "Breed", "button");
        UPFishPopulation perch = profile.Lakes.GetObjectByIdentifier("lake.smallPond").FishPopulation.GetObjectByIdentifier("fish.perch");
        Assert.Equal(UPFishPopulation.FP_STATE.Breeding, perch.State);
        Assert.Equal(80, profile.Coins);
        GameRun.Frames(5);
        // While breeding, the amount stays normal; only after GrowthTime is moved back eight hours
        // and a few frames pass does it become abundant and return to Idle.
        Assert.Equal(FishSpeciesAmount.normal, perch.Amount);
        perch.GrowthTime = perch.GrowthTime.AddHours(-8);
        GameRun.Frames(5);
        Assert.Equal(FishSpeciesAmount.abundant, perch.Amount);
        Assert.Equal(UPFishPopulation.FP_STATE.Idle, perch.State);
    }

    [Fact]
    public void WithAnIchthyologistAFishIsRemoved_AndRemovingIsCancelledOrSpedUp()
    {
        UPProfile profile = Fishery(level: 3, coins: 1000);
        // Money is set so the Finish step, paid in money, can be checked by the balance falling
        // below 10.
        profile.Money = 10;
        Build("Ichthyologist", "slot_field_1");
        GameRun.Click("lake_lake.smallPond");
        UPFishPopulation perch = profile.Lakes.GetObjectByIdentifier("lake.smallPond").FishPopulation.GetObjectByIdentifier("fish.perch");
        ClickInCell("Perch", "Remove");
        // Remove opens a confirmation whose actionButton must be clicked before the state changes.
        GameRun.Click("actionButton");
        Assert.Equal(UPFishPopulation.FP_STATE.Removing, perch.State);
        Assert.Equal(180, profile.Coins);

        // Cancelling the removal returns perch to Idle with its amount still normal.
        ClickInCell("Perch", "Cancel");
        GameRun.Click("actionButton");
        Assert.Equal(UPFishPopulation.FP_STATE.Idle, perch.State);
        Assert.Equal(FishSpeciesAmount.normal, perch.Amount);

        ClickInCell("Perch", "Remove");
        GameRun.Click("actionButton");
        // The second removal takes the balance from 180 to 160.
        Assert.Equal(160, profile.Coins);
        // Finish completes the removal at once, lowering perch from normal to small and spending
        // money.
        ClickInCell("Perch", "Finish");
        Assert.Equal(FishSpeciesAmount.small, perch.Amount);
        Assert.Equal(UPFishPopulation.FP_STATE.Idle, perch.State);
        Assert.True(profile.Money < 10);
        // The JSON path filters the first lake's fish_population by species and reads its amount;
        // the save is awaited until it reads small.
        Assert.True(GameRun.RunUntil(() => (string)Saved("lakes[0].fish_population[?(@.species=='fish.perch')].amount") == "small"), "the removing was not saved");
    }

    [Fact]
    public void AFishFromTheInventoryIsAddedToTheLake_AndAddingIsCancelled()
    {
        UPProfile profile = Fishery(level: 3, coins: 700);
        profile.Money = 10;
        Build("Fish farm", "slot_lake.smallPond_2");
        // The pike species goes into the inventory so the lake window offers Add for it.
        UserProfileManager.GetInstance().Inventory.AddItem(CatalogManager.Shared.FishSpeciesManager.GetFishSpecies("fish.pike"));
        GameRun.Click("lake_lake.smallPond");
        UPLake pond = profile.Lakes.GetObjectByIdentifier("lake.smallPond");
        ClickInCell("Pike", "Add");
        UPFishPopulation pike = pond.FishPopulation.GetObjectByIdentifier("fish.pike");
        // Adding moves the fish from the inventory into the pond as a breeding population, so
        // Profile.Fishes ends up empty.
        Assert.Equal(UPFishPopulation.FP_STATE.Breeding, pike.State);
        Assert.Empty(profile.Fishes.Objects);
        Assert.Equal(100, profile.Coins);

        ClickInCell("Pike", "Cancel");
        GameRun.Click("actionButton");
        // Cancelling an add removes the pike population from the pond entirely.
        Assert.Null(pond.FishPopulation.GetObjectByIdentifier("fish.pike"));

        // The carp the pond started with is bred at once for money.
        ClickInCell("Carp", "Finish");
        Assert.Equal(FishSpeciesAmount.normal, pond.FishPopulation.GetObjectByIdentifier("fish.carp").Amount);
        Assert.True(profile.Money < 10);

        // Without an ichthyologist removing is refused, with the reason.
        ClickInCell("Perch", "Remove");
        // The reason is sought as a visible label containing Ichthyologist inside an active action
        // sheet.
        Assert.Equal(UPFishPopulation.FP_STATE.Idle, pond.FishPopulation.GetObjectByIdentifier("fish.perch").State);
        Assert.Contains(Engine.Objects.Where(o => o && o.activeInHierarchy && o.name == "iGUISmartPrefab_ActionSheet")
            .SelectMany(o => o.GetComponentsInChildren<iGUILabel>()), l => GameRun.Visible(l) && l.label.text.Contains("Ichthyologist"));
    }

    /// <summary>A typed click on the button showing `text` in the lake window's cell of the fish.</summary>
    static void ClickInCell(string fish, string text)
    {
        // First throws when no visible cell shows the fish's name; inside the cell, a button
        // counts when its container holds a label with the text, whether or not that label is
        // visible.
        var cell = Engine.Objects.First(o => o && o.activeInHierarchy && o.name == "iGUISmartPrefab_ObjLakeCellObject"
            && o.GetComponentsInChildren<iGUILabel>().Any(l => GameRun.Visible(l) && l.label.text == fish));
        var button = cell.GetComponentsInChildren<iGUIButton>().FirstOrDefault(b => GameRun.Visible(b)
            && b.container.gameObject.GetComponentsInChildren<iGUILabel>().Any(l => l.label.text == text));
        Assert.True(button != null && button.click(), "no " + text + " for " + fish);
        GameRun.Frames(3);
    }

    /// <summary>The player picks the building in the shop and clicks the slot on the site.</summary>
    static void Build(string building, string slot)
    {
        GameRun.Click("shopButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("shopPopup") != null), "no shop");
        // The building's shop item is picked by its title, then the slot is clicked to place it.
        ClickIn("iGUISmartPrefab_ShopItemObject", building, "button");
        GameRun.Click(slot);
        // The predicate never succeeds, so this spends the whole time closing whatever dialogs the
        // placement opened.
        GameRun.CloseDialogsUntil(() => false, 1);
    }

    [Fact]
    public void ACafeBuiltInASlotPaysItsCoinsAfterItsPeriod()
    {
        UPProfile profile = Fishery(coins: 1000);
        Build("Cafe", "slot_field_1");
        // Single also asserts that exactly one cafe was built.
        UPBuilding cafe = profile.Field.Buildings.Objects.Single(x => x.Type.XmlModel.id == "building.cafe");
        // The cafe costs 300 here: 1000 becomes 700.
        Assert.Equal(700, profile.Coins);
        Assert.NotNull(GameRun.Find<iGUIButton>("building_field_1"));
        // Clicking before the income period has passed must pay nothing.
        GameRun.Click("building_field_1");
        Assert.Equal(700, profile.Coins);
        // LastTime moved back an hour makes the income due; the next click pays 20, taking the
        // balance from 700 to 720.
        cafe.CoinsIncomeProperty.LastTime = cafe.CoinsIncomeProperty.LastTime.AddMinutes(-60);
        GameRun.Click("building_field_1");
        Assert.Equal(720, profile.Coins);
        Assert.True(GameRun.RunUntil(() => (int)Saved("coins") == 720), "the coins were not saved");
    }

    [Fact]
    public void ABaitShopGivesItsBaitsAfterItsPeriod()
    {
        UPProfile profile = Fishery(level: 2, coins: 1000);
        Build("Bait shop", "slot_field_1");
        UPBuilding shop = profile.Field.Buildings.Objects.Single(x => x.Type.XmlModel.id == "building.baitShop");
        Assert.Equal(600, profile.Coins);
        // Sums Amount over every small worm stack through IUPCountableItem, since the baits may
        // sit in more than one item.
        Func<int> worms = () => profile.Items.Objects.Where(x => x.BaseItemType.ID == "inv.baits.smallWorms").Sum(x => ((IUPCountableItem)x).Amount);
        int before = worms();
        GameRun.Click("building_field_1");
        Assert.Equal(before, worms());
        // Two hours back makes the bait generation due; the click then adds five worms.
        shop.BaitGenerationProperty.LastTime = shop.BaitGenerationProperty.LastTime.AddMinutes(-120);
        GameRun.Click("building_field_1");
        Assert.Equal(before + 5, worms());
        // Saved items without an amount count as 0.
        Assert.True(GameRun.RunUntil(() => Saved("items").Where(i => (string)i["id"] == "inv.baits.smallWorms").Sum(i => (int?)i["amount"] ?? 0) == before + 5), "the baits were not saved");
    }

    [Fact]
    public void ARecordsBuildingPaysThePrizeForItsBestRecordOnceADay()
    {
        UPProfile profile = Fishery(level: 3, coins: 600);
        Build("Single weight competition", "slot_lake.smallPond_2");
        Assert.Equal(100, profile.Coins);
        UPRecordsProperty records = profile.Lakes.GetObjectByIdentifier("lake.smallPond").Buildings.Objects
            .Single(x => x.Type.XmlModel.id == "building.singleWeightCompetition").RecordsProperty;
        // A neighbour's record of 3 is added and LastTime moved back a day, so the daily prize is
        // due.
        records.Records.AddObject(new UPRecord("fbk:neighbour", "Neighbour", 3f, DateTime.UtcNow));
        records.LastTime = records.LastTime.AddDays(-1);
        GameRun.Click("building_lake.smallPond_2");
        GameRun.Frames(3); // the popup shows its collect button once its timer is seen ready
        ClickIn("iGUISmartPrefab_ButtonSmallGreenObject", "Collect", "button");
        // The prize is 50: from 100 to 150.
        Assert.Equal(150, profile.Coins);
        Assert.True(GameRun.RunUntil(() => (int)Saved("coins") == 150), "the prize was not saved");
    }

    [Fact]
    public void AClientArrivesAfterItsPeriodAndServingItGivesItsReward()
    {
        UPProfile profile = Fishery();
        UserProfileClientsManager clients = UserProfileManager.GetInstance().Clients;
        int waiting = clients.GetClientsCount();
        // There must be room for one more client.
        Assert.True(waiting < clients.GetClientsMaximumCount());
        // Five minutes back makes the next client due.
        profile.LastClient = profile.LastClient.AddMinutes(-5);
        Assert.True(GameRun.RunUntil(() => clients.GetClientsCount() == waiting + 1), "no client came");
        GameRun.Frames(3);
        // The client to serve is the first clientContainer with a visible, clickable Button.
        var client = Engine.Objects.Where(o => o && o.name == "clientContainer")
            .Select(o => o.GetComponentsInChildren<iGUIButton>().FirstOrDefault(b => b.name == "Button" && b.isClickable && GameRun.Visible(b)))
            .First(b => b != null);
        float energy = profile.Energy.Current;
        Assert.True(client.click());
        GameRun.Frames(3);
        Assert.Equal(waiting, clients.GetClientsCount());
        // From the default 10 coins the reward is 5 or 10, so either balance is accepted.
        Assert.Contains(profile.Coins, new[] { 15, 20 });
        // Serving costs one energy, compared to two decimal places since energy is a float.
        Assert.Equal(energy - 1, profile.Energy.Current, 2);
    }
}
