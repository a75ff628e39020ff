/*
 * Awake reads the scene parameters to pick owner or visitor mode, and nothing else runs until the
 * screen calls OnManagementScreenCreated. That call builds GUIDirector and the other directors,
 * wires the panel events and subscribes to profile, cross-promotion and friends-message events.
 * From then on, in owner mode only, Update refreshes records and, on every frame with no dialog
 * and no throbber up, calls ShowWaitingScreen, which opens the first pending screen in a fixed
 * priority. The last seen level, the new-messages flag and the queue of paid rewards carry state
 * between frames and events. OnDestroy removes the handlers and resets what was set up.
 */
using System.Collections.Generic;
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
/// player: what's new, the daily lottery prize, a promotion, a new sponsor, the gifts received, the
/// cross-promotion rewards (paid as they arrive), the final results of global tournaments.
/// </summary>
public class ManagementLogicDirector : GameObjectSceneSingleton<ManagementLogicDirector>
{
    private static ILog LOG = LogManager.GetLogger(typeof(ManagementLogicDirector));

    /// <summary>
    /// Passed to every logic helper's constructor, so all of them share this one id.
    /// </summary>
    private const string HELPERS_ID = "management";

    private SessionEmergencyEventsHandler m_emergencyHandler;
    private WhatsNewLogicHelper m_whatsNew;
    private PromoLogicHelper m_promo;
    private SponsorsLogicHelper m_sponsors;
    private TutorialLogicHelper m_tutorial;
    private RecordsLogicHelper m_records;
    private LotteryGUIDirector m_lottery;
    private CrossPromotionGUIDirector m_crossPromotion;
    /// <summary>
    /// Rewards that are already paid and still wait for their popup; OnCrossPromotionRewards fills
    /// it and ShowWaitingScreen takes one per free frame.
    /// </summary>
    private readonly Queue<UPCrossPromotionRewardGivenEvent> m_crossPromotionRewards = new Queue<UPCrossPromotionRewardGivenEvent>();
    /// <summary>
    /// The level last seen, so that OnUserProfileWasUpdated can tell a gain from any other profile
    /// change.
    /// </summary>
    private int m_level;
    /// <summary>
    /// Set from the friends manager's message count and cleared when the messages popup opens.
    /// </summary>
    private bool m_newMessages;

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

    /// <summary>
    /// True exactly when Awake found a friend profile in the scene parameters.
    /// </summary>
    public bool IsVisitorMode
    {
        get { return VisitedFriend != null; }
    }

    #endregion

    #region Unity

    private void Awake()
    {
        // ManagementParams may be null, and then so is VisitedFriend, which means owner mode; the
        // same value, null or not, goes to FriendVisitingManager.
        SceneLoader.ManagementSceneParams loadParams = SceneLoader.ManagementParams;
        VisitedFriend = loadParams != null ? loadParams.FriendProfile : null;
        FriendVisitingManager.GetInstance().SetFriendProfile(VisitedFriend);
        LOG.Info(IsVisitorMode ? "Visitor mode: " + VisitedFriend.UserId : "Owner mode");
    }

    private void Update()
    {
        // GUIDirector is null until the screen is created; in visitor mode the owner helpers such
        // as m_records and m_whatsNew are never made, so both cases stop here.
        if (GUIDirector == null || IsVisitorMode)
        {
            return;
        }
        RecordsManager.UpdateRecordsWithHelper(m_records);
        // ShowWaitingScreen runs on every free frame, so this check keeps a second screen from
        // opening over the first; the next one comes only after the current dialog closes.
        if (GUIDirector.GetActiveDialog() == null && !GUIDirector.Messages.IsThrobberShown())
        {
            ShowWaitingScreen();
        }
    }

    private void OnDestroy()
    {
        // These handlers are removed without checks; the null checks below cover what exists only
        // after the screen was created (m_records only in owner mode).
        GameEventsManager.SharedInstance.UserProfileWasUpdated -= OnUserProfileWasUpdated;
        UserSessionManager.GetInstance().CrossPromotionRewardEventsHandler -= OnCrossPromotionRewards;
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
            FriendsManager.GetInstance().MessagesChanged -= OnMessagesChanged;
        }
    }

    #endregion

    /// <summary>
    /// Called by the management screen once its panels exist.
    /// </summary>
    public void OnManagementScreenCreated(iGUISmartPrefab_ManagementScreen screen)
    {
        LOG.Info("OnManagementScreenCreated");
        // Set first because the directors built below and the panel lambdas use it, and because
        // Update starts its work once it is non-null.
        GUIDirector = new ManagementGUIDirector(screen);
        MessagesGUIContainer messages = GUIDirector.Messages;
        m_emergencyHandler = new SessionEmergencyEventsHandler(messages);
        SiteView = new SiteViewController(screen.SiteViewContainer);
        MOSite site = MOSite.Create(SiteView, screen.SiteViewContainer, IsVisitorMode);

        iGUISmartPrefab_ToolsPanel tools = screen.ToolsPanel.Script;
        // The lambda captures site, so every shop opened from the tools panel is handed to this
        // MOSite to watch.
        tools.ShopClicked += () => site.WatchShop(GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories));
        tools.InventoryClicked += () => GUIDirector.ShowInventory();
        tools.MainMenuClicked += ShowMainMenu;
        tools.WorldMapClicked += GUIDirector.ShowWorldMap;
        // The return button reloads the scene in owner mode; it is enabled below only when
        // visiting.
        tools.ReturnClicked += SceneLoader.LoadManagementSceneOwnerMode;
        GlobalTournamentsManager.GetInstance().SetGUIDirector(new GlobalTournamentsGUIDirector(GUIDirector, messages));
        tools.GlobalTournamentsClicked += GlobalTournamentsManager.GetInstance().ShowTournaments;

        iGUISmartPrefab_ResourcesPanel resources = screen.ResourcesPanel.Script;
        resources.MoreCashButtonClicked += () => ResourceSpendController.GetInstance().HandleNotEnoughMoney(true);
        resources.MoreCoinsButtonClicked += () => ResourceSpendController.GetInstance().HandleNotEnoughCoins(true);
        // Energy and stamina both open the full shop on its consumables.
        resources.MoreEnergyButtonClicked += () => GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowConsumables();
        resources.MoreStaminaButtonClicked += () => GUIDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowConsumables();

        QuestGUIDirector = new QuestGUIDirector(GUIDirector, screen.QuestsPanel, messages);
        QuestsManager.GetInstance().SetGUIDirector(QuestGUIDirector);
        ClientsGUIDirector = new ClientsGUIDirector(GUIDirector, screen.ClientsPanel);
        FriendsGUIDirector = new FriendsGUIDirector(GUIDirector, screen.FriendsPanel, messages);
        FriendsGUIDirector.FriendClicked += OnFriendClicked;
        FriendsManager.GetInstance().SetGUIDirector(FriendsGUIDirector);
        ShowFriends();
        // The level is read before the handler is added, so the first profile update compares
        // against the level at screen creation.
        m_level = UserProfileManager.GetInstance().GetProfile().Profile.Level;
        GameEventsManager.SharedInstance.UserProfileWasUpdated += OnUserProfileWasUpdated;

        m_tutorial = new TutorialLogicHelper(HELPERS_ID);
        m_tutorial.SetGUIDirector(new TutorialGUIDirector(GUIDirector));
        m_sponsors = new SponsorsLogicHelper(HELPERS_ID);
        m_sponsors.SetGUIDirector(new SponsorsGUIDirector(GUIDirector, screen.SpecResourcesPanel.Script, messages));

        // Visitor mode stops after the shared setup: the what's-new, promo, records, lottery,
        // cross-promotion and message parts are never built, which is why Update returns early in
        // this mode.
        if (IsVisitorMode)
        {
            screen.SetVisitorModeFriendName(true, VisitedFriend.Profile.Name);
            tools.returnButton.enabled = true;
            UPFriend friend = UserProfileManager.GetInstance().Friends.GetFriendById(VisitedFriend.UserId);
            // OnVisitFriend is raised only when the visited user is in the player's friends list.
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
        m_crossPromotion = new CrossPromotionGUIDirector(GUIDirector, messages);
        UserSessionManager.GetInstance().CrossPromotionRewardEventsHandler += OnCrossPromotionRewards;
        ClientsLogicHelper.Create(ClientsGUIDirector);
        FriendsManager.GetInstance().MessagesChanged += OnMessagesChanged;
        // Called once by hand so that gifts already waiting when the screen opens raise the flag
        // too.
        OnMessagesChanged();
        SocialFishing.StoreKit.InAppPurchaseManager.GetInstance().FinishPendingTransactions(null);
    }

    #region Owner mode

    /// <summary>
    /// Shows the first thing waiting for the player, if any; the next comes once it is closed.
    /// </summary>
    private void ShowWaitingScreen()
    {
        // The branches run in priority order, and each call opens at most one screen; a later item
        // waits for a later free frame.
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
        else if (m_newMessages)
        {
            ShowMessages();
        }
        else if (m_crossPromotionRewards.Count > 0)
        {
            UPCrossPromotionRewardGivenEvent reward = m_crossPromotionRewards.Dequeue();
            // The shiners were paid when the event arrived, so closing this popup has nothing left
            // to do.
            m_crossPromotion.ShowCrossPromotionReward(reward.AppName, reward.AppIconUrl, reward.ShinersReward, () => { });
        }
        else
        {
            // When nothing above waits, ShowResults is called on every free frame; whether it
            // shows anything is left to GlobalTournamentsManager.
            GlobalTournamentsManager.GetInstance().ShowResults();
        }
    }

    /// <summary>
    /// Shiners for a cross-promoted app, paid and closed in one save; the popup comes in turn.
    /// </summary>
    private void OnCrossPromotionRewards(UPCrossPromotionRewardGivenEvent[] rewards)
    {
        // Every reward in one event is paid inside one BeginUpdate/EndUpdate, and each one's ID
        // goes to UpdateProfile. The queue only feeds popups, so a reward still queued when the
        // scene ends loses its popup but not its payment.
        UserProfileManager manager = UserProfileManager.GetInstance();
        manager.BeginUpdate();
        foreach (UPCrossPromotionRewardGivenEvent reward in rewards)
        {
            manager.Inventory.ReceiveShinersReward(reward.ShinersReward);
            manager.UpdateProfile(reward.ID);
            m_crossPromotionRewards.Enqueue(reward);
        }
        manager.EndUpdate();
    }

    /// <summary>
    /// The prize of the day the player's visits in a row have reached (one of the day's prizes at
    /// random), paid when the popup is closed.
    /// </summary>
    private void ShowLotteryPrize()
    {
        // The day count picks the prize list; with several prizes for that day one is drawn, e.g.
        // 3 prizes give Random.Range(0, 3), an index of 0, 1 or 2.
        int days = LotteryManager.GetInstance().GetCurrentDayInRow();
        LotteryPrize[] prizes = CatalogManager.Shared.LotteryPrizesManager.GetLotteryPrizeForDaysInRow(days).ToArray();
        // With no prize for the day, nothing is shown and nothing is paid.
        if (prizes.Length == 0)
        {
            return;
        }
        Reward reward = prizes[Random.Range(0, prizes.Length)].Reward;
        // Worked example: with LotteryDaysCount 7, days 7 and 14 give 7 % 7 == 0 and 14 % 7 == 0
        // and are last days, while day 8 is not.
        bool isLastDay = days % CatalogManager.Shared.LotteryPrizesManager.LotteryDaysCount == 0;
        // Used by both the take button and a finished share, so the prize is paid along either
        // path, each time in one save.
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
            // A guest gets an alert and the prize popup stays open.
            if (UserSessionManager.GetInstance().IsUserAGuest())
            {
                m_lottery.ShowNotFBAlert();
                return;
            }
            // The popup is disabled while sharing; it is enabled again on cancel or error, and a
            // successful share takes the prize.
            m_lottery.DisableLotteryPrize(prizeScreen);
            SocialFishing.FBDialogs.ShareingHelper.ShareLotteryReward(() => takePrize(prizeScreen), () => m_lottery.EnableLotteryPrize(prizeScreen),
                error => SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage("ShareLotteryReward", error, m_lottery.m_messagesGUI, () => m_lottery.EnableLotteryPrize(prizeScreen)));
        });
    }

    #endregion

    #region Level-up

    /// <summary>
    /// A level gained on this screen (a reward, an experience pack) shows the level-up popup; as
    /// on the fishing screen, each level-up seen pays one shiner.
    /// </summary>
    private void OnUserProfileWasUpdated(UPProfile profile)
    {
        // m_level is updated before the comparison, so each gain shows once; going from level 5 to
        // 7 in one update shows one popup with level 7.
        int level = m_level;
        m_level = profile.Level;
        if (profile.Level > level)
        {
            ShowLevelUp(profile);
        }
    }

    private void ShowLevelUp(UPProfile profile)
    {
        PopupController<iGUISmartPrefab_LevelupPopup> popup = GUIDirector.ShowLevelUpScreen();
        popup.Dialog.SetNewLevelValue(profile.Level);
        popup.Dialog.SetUnlockedItems(profile);
        popup.Dialog.ShareButtonClicked += sender =>
        {
            if (UserSessionManager.GetInstance().IsUserAGuest())
            {
                GUIDirector.Messages.ShowFacebookRequiredDialog();
                return;
            }
            iGUIElement root = popup.Dialog.GetRootElement();
            // A passive root takes no input while sharing; cancel and error make it active again,
            // and success pays the sharing reward and hides the popup.
            root.passive = true;
            SocialFishing.FBDialogs.ShareingHelper.ShareNewLevel(profile.Level, () =>
            {
                UserProfileManager.GetInstance().Resource.ReceiveSharingReward();
                popup.Hide();
            }, () => root.passive = false,
            error => SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage("ShareNewLevel", error, GUIDirector.Messages, () => root.passive = false));
        };
    }

    #endregion

    #region Panels

    private void ShowMainMenu()
    {
        // Each menu choice hides the menu first and then acts.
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
        // Always built from the player's own profile, so a visitor still sees their own
        // neighbours.
        iGUISmartPrefab_FriendsPanel.FriendModel[] neighbours = UserProfileManager.GetInstance().GetProfile().Profile.Friends.Objects
            .Select(friend => new iGUISmartPrefab_FriendsPanel.FriendModel(friend.IsDefaultFriend(), null, friend.UserId, friend.Name, friend.Attraction, friend.Level))
            .ToArray();
        // Friend requests go in as the first array and neighbours as the second.
        FriendsGUIDirector.SetPanelObjects(UserProfileManager.GetInstance().GetProfile().Profile.FriendRequests.Objects.Select(FriendsManager.CreateRequestedModel).ToArray(), neighbours);
    }

    private void OnFriendClicked(iGUISmartPrefab_FriendObject sender)
    {
        string friendId = sender.FriendId;
        // False only for the friend whose fishery is on screen now.
        bool canVisit = !IsVisitorMode || friendId != VisitedFriend.UserId;
        // The standard friend has no account to send a gift to or to tell of a removal; the
        // visited friend is not removed while its fishery is shown.
        UPFriend friend = UserProfileManager.GetInstance().Friends.GetFriendById(friendId);
        // friend is null for an id not in the friends list; the gift callback is then passed as
        // null, and the flag before the callbacks is false.
        bool isRealFriend = friend != null && !friend.IsDefaultFriend();
        FriendsGUIDirector.ShowFriendPopup(sender, canVisit, canVisit && isRealFriend, popup =>
        {
            FriendsGUIDirector.HideFriendPopup(popup);
            VisitFriend(friendId);
        }, popup =>
        {
            FriendsGUIDirector.HideFriendPopup(popup);
            FriendsGUIDirector.AskToRemoveFriend(friend.Name, null, dialog =>
            {
                FriendsGUIDirector.HideRemoveFriendDialog(dialog);
                // The friend is removed from FriendsManager first and then from the panel.
                FriendsManager.GetInstance().RemoveFriend(friendId);
                FriendsGUIDirector.RemoveFriendObject(friendId);
            }, dialog => FriendsGUIDirector.HideRemoveFriendDialog(dialog));
        }, !isRealFriend ? null : (System.Action<PopupBase>)(popup =>
        {
            FriendsGUIDirector.HideFriendPopup(popup);
            ShowSendGift(friend);
        }));
    }

    /// <summary>
    /// The player chooses one of the unlocked gifts for the friend; it is sent at once, or the
    /// alert tells that the friend's gift of the day is spent.
    /// </summary>
    private void ShowSendGift(UPFriend friend)
    {
        // A new popup is made on each call, so hiding it also removes its element from the parent.
        var popup = SmartPrefab<iGUISmartPrefab_SendGiftPopup>.Create(GUIDirector.GetContainerToDisplay());
        System.Action hide = () =>
        {
            GUIDirector.HideDialog(popup.Script);
            popup.GuiElement.RemoveFromParent();
        };
        popup.Script.Dismissed += dialog => hide();
        popup.Script.SetGifts(FriendsManager.GetInstance().GetAvailableGifts(), gift =>
        {
            hide();
            // A false return shows the gift-limit alert; a lost connection is reported through the
            // failure callback instead.
            if (!FriendsManager.GetInstance().SendGift(friend, gift, () => { }, () => FriendsGUIDirector.ShowLostConnection()))
            {
                GUIDirector.Messages.ShowAlert(Localization.Translate("IDS_GIFT_LIMIT"));
            }
        });
        GUIDirector.ShowPopup(popup.Script);
    }

    /// <summary>
    /// The gifts received, each to accept or throw away.
    /// </summary>
    private void ShowMessages()
    {
        // Cleared before the popup opens so the next free frame does not open it again; a later
        // MessagesChanged with messages left sets it again.
        m_newMessages = false;
        var popup = SmartPrefab<iGUISmartPrefab_MessagesPopup>.Create(GUIDirector.GetContainerToDisplay());
        popup.Script.Dismissed += dialog =>
        {
            GUIDirector.HideDialog(popup.Script);
            popup.GuiElement.RemoveFromParent();
        };
        foreach (UPGiftEvent message in FriendsManager.GetInstance().Messages)
        {
            Gift gift = CatalogManager.Shared.GiftsManager.GetGift(message.GiftId);
            // A gift missing from the catalog shows its id instead of a title; each row's accept
            // and decline act on that row's message.
            popup.Script.AddMessage(Localization.Translate("IDS_MESSAGE_GIFT", message.UserName, gift != null ? gift.XmlModel.Title : message.GiftId),
                () => FriendsManager.GetInstance().AcceptGift(message), () => FriendsManager.GetInstance().DeclineGift(message));
        }
        GUIDirector.ShowPopup(popup.Script);
    }

    private void OnMessagesChanged()
    {
        m_newMessages = FriendsManager.GetInstance().Messages.Length > 0;
    }

    /// <summary>
    /// Fetches the friend's profile from the server and opens the friend's fishery.
    /// </summary>
    private void VisitFriend(string friendId)
    {
        LOG.Info("VisitFriend " + friendId);
        FriendsGUIDirector.ShowThrobber();
        // A single id is requested, yet the answer is matched by id with null entries skipped, so
        // a missing or different profile counts as an invalid friend.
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
            // A lost connection and unsupported versions each get their own message; every other
            // error code shows the invalid-friend message.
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
