/*
 * A test harness scene. Start loads the catalog and builds an in-memory user with resources,
 * inventory, equipped gear and one building. Its buttons launch the fishing minigame with that
 * user, log catalog data, load other scenes, or drive a bot built from the user's profile. Awake
 * starts MainTimer first, because CreateProfile reads MainTimer.Now. The bot buttons depend on
 * order: button8 must create m_bot before buttons 9 to 11 use it.
 */
using System;
using UnityEngine;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.Resources;
using IxleNor.Common;

public class iGUICode_gameSimulatorScene : MonoBehaviour
{

    [HideInInspector]
    public iGUI.iGUILabel label1;

    [HideInInspector]
    public iGUI.iGUIButton button11;

    [HideInInspector]
    public iGUI.iGUIButton button10;

    [HideInInspector]
    public iGUI.iGUIButton button9;

    [HideInInspector]
    public iGUI.iGUIButton button8;

    [HideInInspector]
    public iGUI.iGUIContainer container1;

    [HideInInspector]
    public iGUI.iGUIButton button7;

    [HideInInspector]
    public iGUI.iGUIImage image1;

    [HideInInspector]
    public iGUI.iGUILabel label_test;

    [HideInInspector]
    public iGUI.iGUIButton button6;

    [HideInInspector]
    public iGUI.iGUILabel label2;

    [HideInInspector]
    public iGUI.iGUIButton button5;

    [HideInInspector]
    public iGUI.iGUIButton button4;

    [HideInInspector]
    public iGUI.iGUIButton button3;

    [HideInInspector]
    public iGUI.iGUIButton button2;

    [HideInInspector]
    public iGUI.iGUIRoot root1;


    [HideInInspector] public iGUI.iGUIButton button1;

    [HideInInspector] public iGUI.iGUIPanel panel1;

    /// <summary>
    /// Null until button8 runs; buttons 9 to 11 use it directly.
    /// </summary>
    public Bot m_bot;

    /// <summary>
    /// Built in CreateProfile and used by button1 and button8.
    /// </summary>
    public UPUser sfUser;

    private static iGUICode_gameSimulatorScene instance;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUICode_gameSimulatorScene));
    
	private void Awake()
	{
		instance = this;
        MainTimer.InitTimer(DateTime.Now);
    }

    private void Start()
    {

        Debug.Log(1.123);
        Debug.Log(1.123f);
        Debug.Log(1.123d);

        Debug.Log(1.123);
        Debug.Log(1.123);
        CreateProfile();
    }

    /// <summary>
    /// Calling this again reloads the catalog and replaces sfUser with a new user; the catalog must
    /// be loaded before the lookups below.
    /// </summary>
    public void CreateProfile()
    {

        CatalogManager.Initialize("_Catalog/Catalog");


        sfUser = new UPUser("new_user");

        sfUser.Profile.Name = "Test Name";

        // ParseExact with a null provider uses the current culture and throws FormatException
        // unless the string exactly matches StringConverter.ISODateFormatter.
        sfUser.Profile.LastPlant = DateTime.ParseExact("2008-12-28T01:02:03", StringConverter.ISODateFormatter, null);
        sfUser.Profile.LastClient = DateTime.ParseExact("2009-02-08T11:12:13", StringConverter.ISODateFormatter, null);
        sfUser.Profile.LastFriendActionTime = MainTimer.Now;

        //Resources
        sfUser.Profile.Coins = 1;
        sfUser.Profile.Experience = 2;
        sfUser.Profile.Level = 1;
        sfUser.Profile.Money = 4;

        // Energy's LastTime is set far in the past while Stamina's is set to now, so the two
        // counters start with very different ages.
        sfUser.Profile.Energy.Current = 10;
        sfUser.Profile.Energy.LastTime = DateTime.ParseExact("2008-12-28T01:02:03", StringConverter.ISODateFormatter, null);

        sfUser.Profile.Stamina.Current = 5;
        sfUser.Profile.Stamina.LastTime = MainTimer.Now;

        //Items         
        UPRod rod = new UPRod(CatalogManager.Shared.InventoryManager.GetRod("inv.rod.uLightBasic"), false);
        sfUser.Profile.Items.AddObject(rod);

        UPReelAndLine reel = new UPReelAndLine(CatalogManager.Shared.InventoryManager.GetReelAndLine("inv.reel.uLightSponsorStandard"), false);
        sfUser.Profile.Items.AddObject(reel);

        UPLure lure = new UPLure(CatalogManager.Shared.InventoryManager.GetLure("inv.lure.softPlasticLure"), 2); 
        sfUser.Profile.Items.AddObject(lure);


        UPBaits baits = new UPBaits(CatalogManager.Shared.InventoryManager.GetBaits("inv.baits.nightcrawlers"), 34);
        sfUser.Profile.Items.AddObject(baits);


        sfUser.Profile.Items.AddObject(new UPFishFood(CatalogManager.Shared.InventoryManager.GetFishFood("inv.fishfood.breadChum")) { Amount = 3 });

        sfUser.Profile.Items.AddObject(new UPFishFood(CatalogManager.Shared.InventoryManager.GetFishFood("inv.fishfood.wormChum")) { Amount = 3 });
        sfUser.Profile.Items.AddObject(new UPCloth(CatalogManager.Shared.InventoryManager.GetCloth("inv.cloth.tShirtSponsor")));

        sfUser.Profile.Items.AddObject(new UPSupport(CatalogManager.Shared.InventoryManager.GetSupport("inv.support.umbrella")));
        sfUser.Profile.Items.AddObject(new UPSupport(CatalogManager.Shared.InventoryManager.GetSupport("inv.support.warmFleece")));
        sfUser.Profile.Items.AddObject(new UPSupport(CatalogManager.Shared.InventoryManager.GetSupport("inv.support.warmCoat")));
        sfUser.Profile.Items.AddObject(new UPSupport(CatalogManager.Shared.InventoryManager.GetSupport("inv.support.basicRepellent")));
        sfUser.Profile.Items.AddObject(new UPSupport(CatalogManager.Shared.InventoryManager.GetSupport("inv.support.advancedRepellent")));

        UPFishFinder finder = new UPFishFinder(CatalogManager.Shared.InventoryManager.GetFishFinder("inv.fishfinder.basic"), 1);
        sfUser.Profile.Items.AddObject(finder);

        //Equip
        sfUser.Profile.EquippedItems.Rod = rod;
        sfUser.Profile.EquippedItems.Reel = reel;
        sfUser.Profile.EquippedItems.Lure = lure;
        sfUser.Profile.EquippedItems.FishFinder = finder;

        // The building takes field slot 3 (a new profile's bivvy holds slot 2) from the catalog's field map and the current timer time.
        UPBuilding building = new UPBuilding(CatalogManager.Shared.BuildingManager.GetBuilding("building.lostAndFound"), CatalogManager.Shared.PlayerSiteManager.FieldMap.GetBuildingSlot(3), MainTimer.Now);
        sfUser.Profile.Field.Buildings.AddObject(building);

    }


	public void Update()
	{
        panel1.refreshRect();
    }

	public static iGUICode_gameSimulatorScene getInstance()
	{
		return instance;
	}

    public void button1_Click(iGUI.iGUIButton caller)
    {
        // The location is lakeMichigan but the scene is tropico; SetProfile runs before
        // LaunchMiniGame, so the profile manager holds sfUser when the minigame starts.
        Minigame.MiniGameParams miniGameParams = new Minigame.MiniGameParams();
        miniGameParams.Location = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation("location.lakeMichigan");

        GameObjectGameSingleton<UserProfileManager>.GetInstance().SetProfile(sfUser);
        miniGameParams.SceneName = "tropico";

        SocialFishing.SceneLoader.LaunchMiniGame(miniGameParams);  
    }

	public void button2_Click(iGUI.iGUIButton caller)
	{
        // Reloads the catalog, then logs each species at debug level through log4net.
        CatalogManager.Initialize("_Catalog/Catalog");

        LOG.Debug("FishSpecies:");
        foreach (var fish in CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies())
        {
            LOG.Debug(fish);
        }

    }

    public void button3_Click(iGUI.iGUIButton caller)
	{
        Application.LoadLevel("FBTestScene");
	}

    public void button4_Click(iGUI.iGUIButton caller)
	{
        Application.LoadLevel("login");
    }

	public void button5_Click(iGUI.iGUIButton caller)
	{
        Application.LoadLevel("management");
	}

    public void button6_Click(iGUI.iGUIButton caller)
    {
        Application.LoadLevel("logWindow");
    }

    public void button7_Click(iGUI.iGUIButton caller)
    {
        // Loads the level named test from an asset bundle; LoadingProgress logs each progress
        // value it receives.
        ResourceManager.Instance.LoadLevelAsyncFromBundle("test", LoadingProgress);
	}

    private void LoadingProgress(float progress)
    {
        LOG.Debug(progress);
    }

    public void button8_Click(iGUI.iGUIButton caller)
    {
        // Builds the bot from sfUser's profile for the lakeMichiganBasic tournament with a new
        // bag; pressing the button again points m_bot at a new bot.
        this.m_bot = Bot.CreateBot(this.sfUser.Profile, CatalogManager.Shared.TournamentsManager.GetTournament("trnmt.lakeMichiganBasic"), new Minigame.TournamentBag());
    }

    public void button9_Click(iGUI.iGUIButton caller)
    {
        // m_bot starts null, so button8 must be pressed first.
        this.m_bot.DestroyBot();
	}

    public void button10_Click(iGUI.iGUIButton caller)
    {
        this.m_bot.StartFishing();
    }

    public void button11_Click(iGUI.iGUIButton caller)
    {
        this.m_bot.StopFishing();
    }
}
