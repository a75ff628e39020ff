/*
 * Drives the game through its UI as a guest player on the management scene to check the shop, the
 * inventory, selling, repairs, level-up and serving clients. Each test starts with ToQuietFishery,
 * then clicks through helpers that find visible iGUI elements by their label text or cell name.
 * Each test then compares the profile held by UserProfileManager, the on-screen labels, and the
 * copy of the profile that GameRun.Server stores, which Saved reads. Some tests change the profile
 * or catalog directly to set up a case, such as a broken rod, drained energy or a unique species.
 */
using System.Linq;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using UnityEngine;
using Xunit;

/// <summary>The shop, the inventory and the resources panel on the player's own fishery.</summary>
public class ShopInventoryTests
{
    /// <summary>
    /// Both getters call through on every access rather than caching, so a test always reads
    /// whatever profile the manager currently holds.
    /// </summary>
    static UserProfileManager Manager { get { return UserProfileManager.GetInstance(); } }
    static UPProfile Profile { get { return Manager.GetProfile().Profile; } }

    /// <summary>A new guest on the fishery with every popup it shows at first closed.</summary>
    static void ToQuietFishery()
    {
        GameRun.Start();
        // Each step waits with RunUntil for the next screen; the first failure message also names
        // the scene that was loaded instead.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen: " + Application.loadedLevelName);
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
        // quiet counts consecutive checks that find no active dialog; any dialog seen resets it.
        int quiet = 0;
        Assert.True(GameRun.RunUntil(() =>
        {
            // Each pass clicks every clickable close or continue button currently shown, since the
            // first popups can appear one after another.
            foreach (string name in new[] { "crossButton", "lotteryCrossButton", "continueButton" })
            {
                var cross = GameRun.Find<iGUIButton>(name);
                if (cross != null && cross.isClickable) cross.click();
            }
            // The conditional increments quiet when no dialog is active and otherwise assigns 0,
            // which never exceeds 60. So the wait ends only after 61 checks in a row find no
            // dialog; for example, a popup seen on check 40 restarts the count.
            return (ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null ? ++quiet : quiet = 0) > 60;
        }), "the fishery's first popups did not close");
    }

    static iGUISmartPrefab_ItemObject Cell(string name)
    {
        // Scans every active object for item cells and returns the first whose name label is
        // visible and reads exactly the given text, or null when none does.
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUISmartPrefab_ItemObject>())
            .FirstOrDefault(c => GameRun.Visible(c.labelItemName) && c.labelItemName.label.text == name);
    }

    static void ClickElement(iGUIElement element)
    {
        // One assertion covers a missing, hidden or unresponsive element; the && order means click
        // is only called on a visible element, and the three frames let the UI react before the
        // next lookup.
        Assert.True(element != null && GameRun.Visible(element) && element.click(), "nothing to click");
        GameRun.Frames(3);
    }

    /// <summary>The button of a cell (Buy, Use, Broken, a price).</summary>
    static void ClickCellButton(string cell)
    {
        // Cell is looked up twice: this first call gives a clear failure when the cell is missing,
        // before its gizmo button is dereferenced.
        Assert.NotNull(Cell(cell));
        // The gizmo may hold several buttons; only the first visible one is clicked, and
        // ClickElement fails if none is visible.
        ClickElement(Cell(cell).gizmoButton.GetComponentsInChildren<iGUIButton>().FirstOrDefault(GameRun.Visible));
    }

    /// <summary>A tab, a sheet's or a confirmation's button, found by the text on it.</summary>
    static void ClickLabelled(string text)
    {
        // The first visible label with exactly this text wins, so the text must be unique among
        // what is shown.
        var label = Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUILabel>())
            .FirstOrDefault(l => GameRun.Visible(l) && l.label.text == text);
        Assert.True(label != null, "no " + text);
        // The click goes to a clickable button in the label's container, not to the label itself;
        // when the container has none, ClickElement's assertion fails, which FixingABrokenRod
        // relies on.
        ClickElement(label.container.GetComponentsInChildren<iGUIButton>().FirstOrDefault(b => GameRun.Visible(b) && b.isClickable));
    }

    static JMProfile Saved()
    {
        // Ten frames give the save time to reach the server before its stored profile is read;
        // each call fetches anew, so two calls wait twice.
        GameRun.Frames(10);
        return new JMProfile(GameRun.Server.GetProfile(Manager.GetUserID()));
    }

    [Fact]
    public void BuyingADrinkPutsItInTheInventory_CoinsGoDownAndTheProfileIsSaved()
    {
        ToQuietFishery();
        int coins = Profile.Coins;
        GameRun.Click("shopButton");
        ClickLabelled("Consumables");
        ClickCellButton("Water");

        // The test expects Water to cost 10 coins, checked in the profile, on the coins label and
        // in the saved profile.
        Assert.Equal(coins - 10, Profile.Coins);
        Assert.Equal((coins - 10).ToString(), GameRun.Label("coinsAmountLabel"));
        Assert.Contains(Saved().items, item => item.id == "inv.drink.water" && item.amount == 1);
        Assert.Equal(coins - 10, (int)Saved().coins);
        // The shop is closed before the inventory opens, and the Consumables tab must be chosen
        // again there.
        GameRun.Click("shopCrossButton");
        GameRun.Click("inventoryButton");
        ClickLabelled("Consumables");
        Assert.NotNull(Cell("Water"));
    }

    [Fact]
    public void WithoutShinersAPackIsRefused_AndTheSheetLeadsToMoreShiners()
    {
        ToQuietFishery();
        int coins = Profile.Coins;
        GameRun.Click("moreCoinsButton");
        Assert.NotNull(Cell("Coins"));
        // With no shiners, clicking the Coins pack leaves coins and money unchanged and leads to
        // the Get shiners choice instead.
        ClickCellButton("Coins");
        Assert.Equal(coins, Profile.Coins);
        Assert.Equal(0, Profile.Money);
        ClickLabelled("Get shiners");
        ClickLabelled("Yes");
        Assert.True(GameRun.RunUntil(() => GameRun.Label("buyMoneyPopup") == "Shiners", 5), "no buy-money popup");
    }

    [Fact]
    public void EquippingARodFromTheInventory()
    {
        ToQuietFishery();
        // The rod is added straight to the inventory, so the test needs neither the shop's stock
        // nor the coins to buy it.
        Manager.Inventory.AddItem(CatalogManager.Shared.InventoryManager.GetItem("inv.rod.uLightBasic"), 1);
        GameRun.Click("inventoryButton");
        ClickCellButton("Ultralight rod");
        ClickLabelled("Equip");
        Assert.Equal("Ultralight rod", Profile.EquippedItems.Rod.BaseItemType.Title);
    }

    [Fact]
    public void DrinkingWaterRaisesStamina()
    {
        ToQuietFishery();
        // Stamina is lowered by 5 first; with a full bar, the check against the maximum would pass
        // without the drink.
        Manager.Resource.ChangeStamina(-5);
        Manager.Inventory.AddItem(CatalogManager.Shared.InventoryManager.GetItem("inv.drink.water"), 1);
        GameRun.Click("inventoryButton");
        ClickLabelled("Consumables");
        ClickCellButton("Water");
        ClickLabelled("Use");
        Assert.Equal(Manager.Resource.GetMaxStamina(), (int)Profile.Stamina.Current);
        Assert.Empty(Profile.DrinkItems);
    }

    [Fact]
    public void SellingAFishPaysItsPriceInCoins()
    {
        ToQuietFishery();
        // Perch is chosen by its catalog name; First throws if the catalog has no such species.
        FishSpecies perch = CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies().First(s => s.XmlModel.Name == "Perch");
        Manager.Inventory.AddItem(perch);
        int coins = Profile.Coins, price;
        Currency currency;
        // The expected price and currency come from the game's own rule for the fish just added,
        // read before the sale removes it from Profile.Fishes.
        Manager.Inventory.GetSellPrice(Profile.Fishes.Objects.First(), out price, out currency);
        GameRun.Click("inventoryButton");
        ClickLabelled("Fish");
        ClickCellButton("Perch");
        ClickLabelled("Sell");
        GameRun.Frames(3);

        // An ordinary fish is expected to sell for coins, unlike the unique one in
        // AUniqueFishSellsForItsPriceInShiners.
        Assert.Equal(Currency.Coins, currency);
        Assert.Equal(coins + price, Profile.Coins);
        Assert.Empty(Profile.Fishes.Objects);
    }

    [Fact]
    public void FixingABrokenRod_NotOfferedWithoutTheCoins()
    {
        ToQuietFishery();
        Manager.Inventory.AddItem(CatalogManager.Shared.InventoryManager.GetItem("inv.rod.uLightBasic"), 1);
        UPRod rod = Profile.RodItems.First(r => r.BaseItemType.Title == "Ultralight rod");
        // BreakItem marks the rod broken directly, so the repair is reached without fishing.
        Manager.Inventory.BreakItem(rod);
        Profile.Coins = 59; // the fix costs a fifth of 300 coins
        GameRun.Click("inventoryButton");
        ClickCellButton("Ultralight rod");
        // With 59 coins, no clickable Fix button is shown, so ClickLabelled fails its own
        // assertion. Catching that TrueException is how the test checks that the repair is
        // refused, and the rod stays broken.
        Assert.Throws<Xunit.Sdk.TrueException>(() => ClickLabelled("Fix"));
        Assert.True(rod.Broken);

        GameRun.Click("iGUIButton"); // the sheet's backdrop closes it
        GameRun.Frames(3);
        // With exactly the repair price, the balance must be 0 after the fix.
        Profile.Coins = 60;
        ClickCellButton("Ultralight rod");
        ClickLabelled("Fix");
        Assert.False(rod.Broken);
        Assert.Equal(0, Profile.Coins);
        // broken != true also accepts a saved item whose broken flag is missing.
        Assert.Contains(Saved().items, item => item.id == "inv.rod.uLightBasic" && item.broken != true);
    }

    [Fact]
    public void EnoughExperienceShowsTheLevelUpPopup()
    {
        ToQuietFishery();
        // Giving exactly GetExperienceToNextLevel takes the level 1 guest to level 2, and the test
        // requires AddExperience to return true for it.
        Assert.True(Manager.Resource.AddExperience(Manager.Resource.GetExperienceToNextLevel()));
        GameRun.Frames(5);

        var popup = GameRun.Find<iGUIPanel>("levelupPopup");
        Assert.NotNull(popup);
        // The text is read from the popup's own child named levelLabel, not from a scene-wide
        // search.
        Assert.Equal("level 2!", popup.GetComponentsInChildren<iGUILabel>().First(l => l.name == "levelLabel").label.text);
        Assert.Equal("2", GameRun.Label("levelAmountLabel"));
        GameRun.Click("levelupCrossButton");
        GameRun.Frames(3);
        Assert.Null(GameRun.Find<iGUIPanel>("levelupPopup"));
    }

    [Fact]
    public void AUniqueFishSellsForItsPriceInShiners()
    {
        ToQuietFishery();
        FishSpecies perch = CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies().First(s => s.XmlModel.Name == "Perch");
        // The catalog's species model is shared by every test in the process, so making perch
        // unique is undone in finally even when an assertion fails.
        perch.XmlModel.IsUnique = perch.XmlModel.IsUniqueSpecified = true;
        try
        {
            int price;
            Currency currency;
            // A perch three times the mean weight; a unique fish is expected to sell in Money at
            // its catalog selling price rounded to an int, for example 12.6 gives 13.
            Manager.Inventory.GetSellPrice(new UPFish(perch) { Weight = 3 * MiscLogicHelper.GetSpecieMeanWeight(perch) }, out price, out currency);
            Assert.Equal(Currency.Money, currency);
            Assert.Equal(Mathf.RoundToInt(perch.XmlModel.SellingPrice), price);
        }
        finally
        {
            perch.XmlModel.IsUnique = perch.XmlModel.IsUniqueSpecified = false;
        }
    }

    [Fact]
    public void ServingAClientWithoutEnergyIsRefused_AndYesOpensTheConsumables()
    {
        ToQuietFishery();
        int waiting = Manager.Clients.GetClientsCount();
        // LastClient moved back six minutes makes the next client due; the wait requires exactly
        // one more client than before.
        Profile.LastClient = Profile.LastClient.AddMinutes(-6);
        Assert.True(GameRun.RunUntil(() => Manager.Clients.GetClientsCount() == waiting + 1), "no client came");
        GameRun.Frames(3);
        // Draining energy by its maximum leaves 0, the refused case; the click then goes to the
        // first visible clickable Button inside any clientContainer.
        Manager.Resource.ChangeEnergy(-Manager.Resource.GetMaxEnergy());
        ClickElement(Engine.Objects.Where(o => o && o.name == "clientContainer")
            .Select(o => o.GetComponentsInChildren<iGUIButton>().FirstOrDefault(b => b.name == "Button" && b.isClickable && GameRun.Visible(b)))
            .First(b => b != null));

        // A refused serve leaves the client waiting.
        Assert.Equal(waiting + 1, Manager.Clients.GetClientsCount());
        Assert.Equal(0, (int)Profile.Energy.Current);
        Assert.Equal("You do not have enough energy.", GameRun.Label("labelInfoText"));
        ClickLabelled("Yes");
        // Yes on the refusal leads to the consumables, where a Sandwich cell must be shown.
        Assert.NotNull(Cell("Sandwich"));
    }
}
