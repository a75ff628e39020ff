using System.Linq;
using iGUI;
using log4net;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using UnityEngine;
using SocialFishing.Quests;

/// <summary>
/// Drives the management scene, on the player's own fishery (owner mode) or on a friend's
/// (visitor mode, SceneLoader.ManagementParams names the friend). When the management screen has
/// built its panels it makes the scene's GUI directors and logic helpers and joins them to the
/// panels; in owner mode it then shows, one at a time while no dialog is open, what waits for the
/// player: what's new, the daily lottery prize, a promotion, a new sponsor.
/// </summary>
public class ManagementLogicDirector : GameObjectSceneSingleton<ManagementLogicDirector>
{
    private static ILog LOG = LogManager.GetLogger(typeof(ManagementLogicDirector));

    private const string HELPERS_ID = "management";

    private SessionEmergencyEventsHandler m_emergencyHandler;
    private WhatsNewLogicHelper m_whatsNew;
    private PromoLogicHelper m_promo;
    private SponsorsLogicHelper m_sponsors;
    private TutorialLogicHelper m_tutorial;
    private RecordsLogicHelper m_records;
    private LotteryGUIDirector m_lottery;

    #region Public members

    public ManagementGUIDirector GUIDirector { get; private set; }

    public SiteViewController SiteView { get; private set; }

    public QuestGUIDirector QuestGUIDirector { get; private set; }

    public ClientsGUIDirector ClientsGUIDirector { get; private set; }

    public FriendsGUIDirector FriendsGUIDirector { get; private set; }

    /// <summary>
    /// The friend whose fishery is shown, null on the player's own.
    /// </summary>
    public UPUser VisitedFriend { get; private set; }

    public bool IsVisitorMode
    {
        get { return VisitedFriend != null; }
    }

    #endregion

    #region Unity

    private void Awake()
    {
        SceneLoader.ManagementSceneParams loadParams = SceneLoader.ManagementParams;
        VisitedFriend = loadParams != null ? loadParams.FriendProfile : null;
        FriendVisitingManager.GetInstance().SetFriendProfile(VisitedFriend);
        LOG.Info(IsVisitorMode ? "Visitor mode: " + VisitedFriend.UserId : "Owner mode");
    }

    private void Update()
    {
        if (GUIDirector == null || IsVisitorMode)
        {
            return;
        }
        RecordsManager.UpdateRecordsWithHelper(m_records);
        if (GUIDirector.GetActiveDialog() == null && !GUIDirector.Messages.IsThrobberShown())
        {
            ShowWaitingScreen();
        }
    }

    private void OnDestroy()
    {
        if (m_emergencyHandler != null)
        {
            m_emergencyHandler.Die();
        }
        if (m_records != null)
        {
            m_records.Reset();
        }
        if (FriendsGUIDirector != null)
        {
            FriendsGUIDirector.Reset();
            FriendsManager.GetInstance().SetGUIDirector(null);
        }
    }

    #endregion

    /// <summary>
    /// Called by the management screen once its panels exist.
    /// </summary>
    public void OnManagementScreenCreated(iGUISmartPrefab_ManagementScreen screen)
    {
        LOG.Info("OnManagementScreenCreated");
        GUIDirector = new ManagementGUIDirector(screen);
        MessagesGUIContainer messages = GUIDirector.Messages;
        m_emergencyHandler = new SessionEmergencyEventsHandler(messages);
        SiteView = new SiteViewController(screen.SiteViewContainer);
        MOSite site = MOSite.Create(SiteView, screen.SiteViewContainer, IsVisitorMode);

        iGUISmartPrefab_ToolsPanel tools = screen.ToolsPanel.Script;
        tools.ShopClicked += () => site.WatchShop(GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories));
        tools.InventoryClicked += () => GUIDirector.ShowInventory();
        tools.MainMenuClicked += ShowMainMenu;
        tools.WorldMapClicked += GUIDirector.ShowWorldMap;
        tools.ReturnClicked += SceneLoader.LoadManagementSceneOwnerMode;

        iGUISmartPrefab_ResourcesPanel resources = screen.ResourcesPanel.Script;
        resources.MoreCashButtonClicked += () => ResourceSpendController.GetInstance().HandleNotEnoughMoney(true);
        resources.MoreCoinsButtonClicked += () => ResourceSpendController.GetInstance().HandleNotEnoughCoins(true);
        resources.MoreEnergyButtonClicked += () => GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowConsumables();
        resources.MoreStaminaButtonClicked += () => GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowConsumables();

        QuestGUIDirector = new QuestGUIDirector(GUIDirector, screen.QuestsPanel, messages);
        QuestsManager.GetInstance().SetGUIDirector(QuestGUIDirector);
        ClientsGUIDirector = new ClientsGUIDirector(GUIDirector, screen.ClientsPanel);
        FriendsGUIDirector = new FriendsGUIDirector(GUIDirector, screen.FriendsPanel, messages);
        FriendsGUIDirector.FriendClicked += OnFriendClicked;
        FriendsManager.GetInstance().SetGUIDirector(FriendsGUIDirector);
        ShowFriends();

        m_tutorial = new TutorialLogicHelper(HELPERS_ID);
        m_tutorial.SetGUIDirector(new TutorialGUIDirector(GUIDirector));
        m_sponsors = new SponsorsLogicHelper(HELPERS_ID);
        m_sponsors.SetGUIDirector(new SponsorsGUIDirector(GUIDirector, screen.SpecResourcesPanel.Script, messages));

        if (IsVisitorMode)
        {
            screen.SetVisitorModeFriendName(true, VisitedFriend.Profile.Name);
            tools.returnButton.enabled = true;
            UPFriend friend = UserProfileManager.GetInstance().Friends.GetFriendById(VisitedFriend.UserId);
            if (friend != null)
            {
                GameEventsManager.SharedInstance.OnVisitFriend(friend);
            }
            return;
        }

        m_whatsNew = new WhatsNewLogicHelper(HELPERS_ID);
        m_whatsNew.SetGUIDirector(new WhatsNewGUIDirector(GUIDirector, messages));
        m_promo = new PromoLogicHelper(HELPERS_ID);
        m_promo.SetGUIDirector(new PromoGUIDirector(GUIDirector, messages));
        m_records = new RecordsLogicHelper(HELPERS_ID);
        m_records.SetGUIDirector(new RecordsGUIDirector(GUIDirector, messages));
        m_lottery = new LotteryGUIDirector(GUIDirector, messages);
        ClientsLogicHelper.Create(ClientsGUIDirector);
        SocialFishing.StoreKit.InAppPurchaseManager.GetInstance().FinishPendingTransactions(null);
    }

    #region Owner mode

    /// <summary>
    /// Shows the first thing waiting for the player, if any; the next comes once it is closed.
    /// </summary>
    private void ShowWaitingScreen()
    {
        if (m_whatsNew.ShouldShowWhatsNew())
        {
            m_whatsNew.ShowWhatsNewScreen();
        }
        else if (LotteryManager.GetInstance().IsNextDayInRowBecame)
        {
            ShowLotteryPrize();
        }
        else if (m_promo.ShouldShowPromo())
        {
            m_promo.ShowPromoScreen();
        }
        else if (m_sponsors.IsNewSponsorAvailable())
        {
            m_sponsors.ShowNewSponsorScreen();
        }
    }

    /// <summary>
    /// The prize of the day the player's visits in a row have reached (one of the day's prizes at
    /// random), paid when the popup is closed.
    /// </summary>
    private void ShowLotteryPrize()
    {
        int days = LotteryManager.GetInstance().GetCurrentDayInRow();
        LotteryPrize[] prizes = CatalogManager.Shared.LotteryPrizesManager.GetLotteryPrizeForDaysInRow(days).ToArray();
        if (prizes.Length == 0)
        {
            return;
        }
        Reward reward = prizes[Random.Range(0, prizes.Length)].Reward;
        bool isLastDay = days % CatalogManager.Shared.LotteryPrizesManager.LotteryDaysCount == 0;
        System.Action<IDialog> takePrize = prizeScreen =>
        {
            m_lottery.HideLotteryPrize(prizeScreen);
            UserProfileManager manager = UserProfileManager.GetInstance();
            manager.BeginUpdate();
            manager.Inventory.ReceiveReward(reward);
            manager.UpdateProfile();
            manager.EndUpdate();
        };
        m_lottery.ShowLotteryPrize(days, isLastDay, reward, takePrize, prizeScreen =>
        {
            if (UserSessionManager.GetInstance().IsUserAGuest())
            {
                m_lottery.ShowNotFBAlert();
                return;
            }
            m_lottery.DisableLotteryPrize(prizeScreen);
            SocialFishing.FBDialogs.ShareingHelper.ShareLotteryReward(() => takePrize(prizeScreen), () => m_lottery.EnableLotteryPrize(prizeScreen),
                error => SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage("ShareLotteryReward", error, m_lottery.m_messagesGUI, () => m_lottery.EnableLotteryPrize(prizeScreen)));
        });
    }

    #endregion

    #region Panels

    private void ShowMainMenu()
    {
        iGUISmartPrefab_MainMenuPopup menu = GUIDirector.ShowMainMenu();
        menu.Dismissed += dialog => GUIDirector.HideMainMenu();
        menu.BuyClicked += () =>
        {
            GUIDirector.HideMainMenu();
            ResourceSpendController.GetInstance().HandleNotEnoughMoney(true);
        };
        menu.HelpClicked += () =>
        {
            GUIDirector.HideMainMenu();
            m_tutorial.OnTutorialClicked();
        };
    }

    /// <summary>
    /// The player's neighbours on the friends panel (the player's own, in visitor mode too).
    /// </summary>
    private void ShowFriends()
    {
        iGUISmartPrefab_FriendsPanel.FriendModel[] neighbours = UserProfileManager.GetInstance().GetProfile().Profile.Friends.Objects
            .Select(friend => new iGUISmartPrefab_FriendsPanel.FriendModel(friend.IsDefaultFriend(), null, friend.UserId, friend.Name, friend.Attraction, friend.Level))
            .ToArray();
        FriendsGUIDirector.SetPanelObjects(UserProfileManager.GetInstance().GetProfile().Profile.FriendRequests.Objects.Select(FriendsManager.CreateRequestedModel).ToArray(), neighbours);
    }

    private void OnFriendClicked(iGUISmartPrefab_FriendObject sender)
    {
        string friendId = sender.FriendId;
        bool canVisit = !IsVisitorMode || friendId != VisitedFriend.UserId;
        FriendsGUIDirector.ShowFriendPopup(sender, canVisit, false, popup =>
        {
            FriendsGUIDirector.HideFriendPopup(popup);
            VisitFriend(friendId);
        }, popup => FriendsGUIDirector.HideFriendPopup(popup));
    }

    /// <summary>
    /// Fetches the friend's profile from the server and opens the friend's fishery.
    /// </summary>
    private void VisitFriend(string friendId)
    {
        LOG.Info("VisitFriend " + friendId);
        FriendsGUIDirector.ShowThrobber();
        UserSessionManager.GetInstance().GetUserProfiles(new string[] { friendId }, result =>
        {
            FriendsGUIDirector.HideThrobber();
            UPUser friend = result.Profiles.FirstOrDefault(user => user != null && user.UserId == friendId);
            if (friend == null)
            {
                FriendsGUIDirector.ShowInvalidFriend();
                return;
            }
            SceneLoader.LoadManagementSceneVisitorMode(friend);
        }, error =>
        {
            LOG.Warn("Friend's profile failed: " + error.Code + " " + error.ErrorDescription);
            FriendsGUIDirector.HideThrobber();
            if (error.Code == USGetProfilesError.ErrorCode.LostConnection)
            {
                FriendsGUIDirector.ShowLostConnection();
            }
            else if (error.Code == USGetProfilesError.ErrorCode.UnsupportedVersions)
            {
                FriendsGUIDirector.ShowFriendProfileUnsupportedVersionFailToVisit();
            }
            else
            {
                FriendsGUIDirector.ShowInvalidFriend();
            }
        });
    }

    #endregion
}
