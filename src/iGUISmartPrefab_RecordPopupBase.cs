/*
 * Displays the standings, cup, reward and share/compete buttons for a records building's
 * competition. `Init` builds the fixed parts: button callbacks, the cup image proxy, the collect
 * button and the row cells. `ShowRecordsBuilding` is the entry point that fills everything else.
 * It caches the building's records info, state and feature controller, picks owner or visitor
 * mode, then writes the title, table, cup, reward and share button. `Update` polls the reward
 * timer each frame and swaps it for the collect button once ready. `OnShow` subscribes to profile
 * updates that re-run `ShowRecordsBuilding`, and `OnHide` removes that subscription. Subclasses
 * supply the number of extra table rows and the cup icon size token.
 */
using SocialFishing;
using System.Linq;
using iGUI;
using UnityEngine;
using SocialFishing.Catalog;
using SocialFishing.Common;
using System;
using SocialFishing.UserProfile;
using SocialFishing.Management;
using Minigame;
using SocialFishing.FBDialogs;

public abstract class iGUISmartPrefab_RecordPopupBase : SmartObjectBase, iGUI.IDialog, iGUI.IDismissableDialog
{
    /// <summary>
    /// The first three table rows always show standings indexes 0 to 2; places are zero-based, so 0
    /// is gold and a cup is only shown for a place below this value.
    /// </summary>
    const int TOP_PLACES = 3;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUISmartPrefab_RecordPopupBase));

    [HideInInspector]
    public iGUI.iGUIPanel recordPopup;

    [HideInInspector]
    public iGUI.iGUIContainer timerContainer;
    [HideInInspector]
    public iGUI.iGUIContainer shareButtonContainer;
    [HideInInspector]
    public iGUI.iGUIButton shareButton;
    [HideInInspector]
    public iGUI.iGUILabel shareButtonLabel;
    [HideInInspector]
    public iGUI.iGUIContainer competeButtonContainer;
    [HideInInspector]
    public iGUI.iGUIButton competeButton;
    [HideInInspector]
    public iGUI.iGUILabel competeButtonLabel;
    [HideInInspector]
    public iGUI.iGUIButton crossButton;

    [HideInInspector]
    public iGUI.iGUIContainer tournamentEndCupContainer;
    [HideInInspector]
    public iGUI.iGUILabel tournamentNameLabel;
    [HideInInspector]
    public iGUI.iGUIPanel panelPlaces;
    [HideInInspector]
    public iGUI.iGUIContainer rewardsContainer;
    [HideInInspector]
    public iGUI.iGUIContainer yourRevardLabelContainer;
    [HideInInspector]
    public iGUI.iGUILabel tournamentEndPrizeLabel;

    [HideInInspector]
    public iGUI.iGUILabel noRewardLabel;

    /// <summary>
    /// These fields are assigned in ShowRecordsBuilding; the display methods and every button
    /// handler read them, so they only work after that call.
    /// </summary>
    private bool m_visitorMode;
    private MOBuilding m_building;
    private RecordsUnlock m_recordsInfo;
    private UPRecordsProperty m_recordsState;
    /// <summary>
    /// The owner of the table passed to MergeRecordsTableWithMyRecord: the visited friend in
    /// visitor mode, the player's own profile otherwise.
    /// </summary>
    private UPUser m_owner;
    private UserProfileManager m_profileManager;
    private RecordsBuildingFeature m_recordsFeature;

    /// <summary>
    /// Holds TOP_PLACES + AdditionalPlacesCount() cells, created once in Init and reused on every
    /// refresh.
    /// </summary>
    private iGUI.SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>[] m_recordCells;
    /// <summary>
    /// Created lazily by the first SetTimer call, which happens as soon as any reward state is
    /// displayed.
    /// </summary>
    private iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject> m_timer;
    private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject> m_collectButton;
    /// <summary>
    /// While true, every Update call polls the feature's timer; it is cleared once the timer is
    /// ready or no timed reward is shown.
    /// </summary>
    private bool m_timerEnabled;

    private iGUIImageProxy m_cupImage;
    /// <summary>
    /// Whatever SetShareButton last stored here runs on a share click, so the same button can share
    /// the standings or close the popup.
    /// </summary>
    private System.Action m_shareButtonAction;

    /// <summary>
    /// Set by SetCupForPlace and read by SetRewardInternal, so the display methods must set the cup
    /// before the reward.
    /// </summary>
    private bool m_cupDisplayed;

    /// <summary>
    /// Raised with this dialog by OnDismissed, which the close, collect, compete and successful
    /// share paths call.
    /// </summary>
    public event System.Action<iGUI.IDismissableDialog> Dismissed;

    protected override void Init()
    {
        base.Init();

        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);

        competeButtonLabel.label.text = Localization.Translate("IDS_BUTTON_COMPETE");
        iGUIButtonActionWrapper.WrapButtonClickCallback(competeButton, PlayClickSound);
        iGUIButtonActionWrapper.WrapButtonClickCallback(competeButton, OnCompeteClick);

        shareButtonLabel.label.text = Localization.Translate("IDS_SHARE");
        iGUIButtonActionWrapper.WrapButtonClickCallback(shareButton, PlayClickSound);
        iGUIButtonActionWrapper.WrapButtonClickCallback(shareButton, OnShareClick);
        
        noRewardLabel.label.text = Localization.Translate("IDS_RECORDS_NO_REWARD");

        m_cupImage = iGUIImageProxy.CreateImageProxy(tournamentEndCupContainer);

        // The collect button shares timerContainer with the timer widget; SetCollectButton toggles
        // it, and each reward display hides it until the timer reports ready.
        m_collectButton = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(timerContainer);
        m_collectButton.Script.SetClickAction(OnCollectReward);
        m_collectButton.Script.SetLabel(Localization.Translate("IDS_BUTTON_COLLECT"));
        m_collectButton.GuiElement.setPosition(new Vector2(0.5f, 0.5f));

        // Row count comes from the subclass's AdditionalPlacesCount, so that override must not
        // depend on state set after Init.
        CreateCells();
    }

    private void Update()
    {
        UpdateTimer();
    }

    private void CreateCells()
    {
        // For example, the small-screen subclass returns 1, giving 4 cells: three top places plus
        // one extra row.
        int placesCount = TOP_PLACES + AdditionalPlacesCount();
        m_recordCells = new iGUI.SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>[placesCount];
        for (int i = 0; i < m_recordCells.Length; i++)
        {
            iGUI.SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> cell = iGUI.SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            // Orders start at 1 so cells stack in array order, matching the row index used in
            // SetStandingsForCompetition.
            cell.GuiElement.setOrder(i + 1);
            cell.GuiElement.setPosition(Vector3.zero);
            cell.GuiElement.setWidth(1.0f);

            m_recordCells[i] = cell;
        }
    }

    private void DisplayTitle()
    {
        recordPopup.label.text = Localization.Translate("IDS_COMPETITION_STANDINGS_PANEL_TITLE");

        RecordsUnlock.RecordTerm term = m_recordsInfo.Term;
        

        SetTournamentName(MiscLogicHelper.GetRecordCompetitionName(term));
    }

    private void DisplayTableVisitorMode()
    {
        IxleNor.Debug.Assert(m_visitorMode, "Not in visitor mode");

        // myNewPlace is the zero-based position of the visiting player in the merged table, or
        // int.MaxValue when the player is not in it.
        MergeRecordsTableWithMyRecordResult merged = m_profileManager.Records.MergeRecordsTableWithMyRecord(m_owner, m_recordsState);

        // The raw place is passed, so int.MaxValue or any place of 3 or more leaves the cup empty.
        SetCupForPlace(merged.myNewPlace);
        int showPlace = merged.myNewPlace;
        // An unplaced player is turned into -1, which SetStandingsForCompetition clamps so the
        // extra rows show the places right after the top three.
        if (showPlace == int.MaxValue)
        {
            showPlace = -1;
        }

        SetStandingsForCompetition(showPlace, merged.entries);
        SetReward();

        // Sharing is offered only for a top-three finish; an unplaced player (int.MaxValue) fails
        // this test and the button is hidden.
        if (merged.myNewPlace < TOP_PLACES)
        {
            SetShareButton(true, Localization.Translate("IDS_SHARE"), Share);
        }
        else
        {
            SetShareButton(false, Localization.Translate("IDS_SHARE"), null);
        }
    }

    private void DisplayTableOwnerMode()
    {
        IxleNor.Debug.Assert(!m_visitorMode, "Not in owner mode");

        MergeRecordsTableWithMyRecordResult merged = m_profileManager.Records.MergeRecordsTableWithMyRecord(m_owner, m_recordsState);
        // The owner has no place of their own, so there is no cup and the extra rows follow the
        // top three.
        SetCupForPlace(-1);
        SetStandingsForCompetition(-1, merged.entries);
        SetReward();

        // With an empty table the button becomes a close button, because Share asserts the owner's
        // table is not empty.
        if (merged.entries.Length > 0)
        {
            SetShareButton(true, Localization.Translate("IDS_SHARE"), Share);
        }
        else
        {
            SetShareButton(true, Localization.Translate("IDS_CLOSE"), OnDismissed);
        }
    }

    private void SetTournamentName(string tournamentName)
    {
        // On small screens the name overwrites the popup title that DisplayTitle set just before.
        if (ScreenProperties.isDeviceHasSmallScreen())
        {
            recordPopup.label.text = tournamentName;
        }
        else
        {
            tournamentNameLabel.label.text = tournamentName;
        }
    }

    private void SetReward()
    {
        Reward reward = m_recordsFeature.Reward;
        // A visitor with no earned reward sees the reward they could win, marked as possible; an
        // owner with no reward falls through with null and gets the no-reward label.
        if (reward == null && m_visitorMode)
        {
            reward = UserProfileRecordsManager.GetPossibleReward(m_recordsInfo, m_recordsState);
            SetRewardInternal(reward, true);
        }
        else
        {
            SetRewardInternal(reward, false);
        }
    }

    private void SetRewardInternal(Reward reward, bool possible)
    {
        if (possible)
        {
            tournamentEndPrizeLabel.label.text = Localization.Translate("IDS_RECORDS_POSSIBLE_REWARD");
            tournamentEndPrizeLabel.enabled = true;
        }
        else
        {
            tournamentEndPrizeLabel.label.text = Localization.Translate("IDS_RECORDS_YOUR_REWARD");
            // On small screens the prize label is hidden whenever a cup is showing; everywhere
            // else it stays visible.
            if (ScreenProperties.isDeviceHasSmallScreen() && m_cupDisplayed)
            {
                tournamentEndPrizeLabel.enabled = false;
            }
            else
            {
                tournamentEndPrizeLabel.enabled = true;
            }

        }

        // No reward: hide the reward widgets, keep the collect button hidden and stop timer
        // polling.
        if (reward == null)
        {
            noRewardLabel.enabled = true;
            rewardsContainer.enabled = false;
            SetCollectButton(false);
            DisableTimer();
        }
        else
        {
            noRewardLabel.enabled = false;
            rewardsContainer.enabled = true;
            // Cleared first so repeated ShowRecordsBuilding calls, such as those from profile
            // updates, do not stack reward widgets.
            rewardsContainer.removeAll();
            RewardGUIHelper.SetReward(reward, recordPopup, rewardsContainer);
 
            if (possible)
            {
                SetCollectButton(false);
                DisableTimer();
            }
            else
            {
                // An earned reward starts with the collect button hidden; EnableTimer polls at
                // once, so a ready timer swaps to the collect button in this same call.
                SetCollectButton(false);
                EnableTimer();
            }

        }
    }

    private void UpdateTimer()
    {
        if (m_timerEnabled)
        {
            // Once ready, polling stops (m_timerEnabled is cleared) and later Update frames do
            // nothing until a new timed reward is displayed.
            if (m_recordsFeature.Timer.IsReady)
            {
                DisableTimer();
                SetCollectButton(true);
            }
            else
            {
                SetTimer(true, m_recordsFeature.Timer.TimeLeft, m_recordsFeature.Timer.TimeTotal);
            }
        }
    }

    /// <summary>
    /// When enabled is true both timeLeft and timeTotal must have values, since .Value throws
    /// InvalidOperationException on a null nullable; the disabled branch never reads them.
    /// </summary>
    private void SetTimer(bool enabled, TimeSpan? timeLeft, TimeSpan? timeTotal)
    {
        if (m_timer == null)
        {
            m_timer = iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject>.Create(timerContainer);
            m_timer.GuiElement.setPosition(new Vector2(0, 6f));
            m_timer.GuiElement.setWidth(1.0f);
        }

        if (enabled)
        {
            m_timer.Script.SetTimeLeft(timeLeft.Value, timeTotal.Value, false);
            m_timer.GuiElement.setEnabled(true);
        }
        else
        {
            m_timer.GuiElement.setEnabled(false);
        }
    }

    private void EnableTimer()
    {
        m_timerEnabled = true;
        UpdateTimer();
    }

    private void DisableTimer()
    {
        m_timerEnabled = false;
        SetTimer(false, null, null);
    }

    private void SetCollectButton(bool enabled)
    {
        m_collectButton.GuiElement.enabled = enabled;
    }

    /// <summary>
    /// Size token placed inside the cup icon resource names built by SetCupForPlace.
    /// </summary>
    protected abstract string CupIconSizeString();

    private void SetCupForPlace(int playerPlace)
    {
        string sizeString = CupIconSizeString();

        string iconName = string.Empty;
        // Example: a place of 0 with the small-screen token gives "icon_cup_mini_gold"; -1,
        // int.MaxValue or any place of 3 or more gives no name.
        if (playerPlace == 0)
        {
            iconName = "icon_cup_" + sizeString + "_gold";
        }
        else if (playerPlace == 1)
        {
            iconName = "icon_cup_" + sizeString + "_silver";
        }
        else if (playerPlace == 2)
        {
            iconName = "icon_cup_" + sizeString + "_bronze";
        }

        if (!iconName.Equals(string.Empty))
        {
            m_cupImage.LoadImageFromResources(iconName);
            m_cupDisplayed = true;
        }
        else
        {
            m_cupImage.LoadImageFromResources(null);
            m_cupDisplayed = false;
        }
    }

    private void SetStandingsForCompetition(int myPlace, RecordEntry[] standings)
    {
        // Order is kept, so an array index is the zero-based rank used both to pick rows and to
        // label them.
        RecordCompetitorInstance[] allRankers = standings.Select(x => new RecordCompetitorInstance(x.UserId, x.UserName, x.Result)).ToArray();

        int additionalPlacesCount = AdditionalPlacesCount();

        // Centres the extra rows on myPlace, then clamps them. For example, with 10 rankers, 1
        // extra row and myPlace 7, the start index is 7. It is capped at 10-1=9 and never goes
        // below 3.
        int startIndex = myPlace - additionalPlacesCount / 2;

        // If the table is shorter than the extra rows this can go negative, but the next clamp
        // raises it back to TOP_PLACES.
        if (startIndex > allRankers.Length - additionalPlacesCount)
        {
            startIndex = allRankers.Length - additionalPlacesCount;
        }

        if (startIndex < TOP_PLACES)
        {
            startIndex = TOP_PLACES;
        }

        for (int i = 0; i < m_recordCells.Length; i++)
        {
            iGUI.SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> cell = m_recordCells[i];
            
            int standingsIndex = 0;
            // Example with 4 cells and startIndex 7: cells 0 to 2 show indexes 0 to 2, and cell 3
            // shows index 7.
            if (i < TOP_PLACES)
            {
                standingsIndex = i;
            }
            else
            {
                standingsIndex = startIndex + (i - TOP_PLACES);
            }

            // Rows past the end of the table are hidden; with 2 rankers, cells 2 and 3 are
            // disabled.
            if (standingsIndex < allRankers.Length)
            {
                cell.GuiElement.enabled = true;
                // The index doubles as the displayed place, and results are formatted with one
                // decimal, e.g. 12.34 becomes "12.3 lbs".
                cell.Script.SetCompetitor(allRankers[standingsIndex], standingsIndex, "{0:F1} lbs");
            }
            else
            {
                cell.GuiElement.enabled = false;
            }
        }
        // Refreshed after toggling cell visibility so the panel's layers match the enabled rows.
        panelPlaces.refreshLayers();
    }

    private int SecondPartStartByPlace(int place, int maxPlaces)
    {
        int res = place - 1;
        if (res < TOP_PLACES)
        {
            res = TOP_PLACES;
        }
        return res;
    }

    private void SetCompeteButton(bool enabled)
    {
        competeButtonContainer.setEnabled(enabled);
    }

    private void SetShareButton(bool enabled, string label, System.Action action)
    {
        // A null action leaves the button inert, since OnShareClick skips a null action.
        m_shareButtonAction = action;

        shareButtonLabel.label.text = label;
        shareButtonContainer.setEnabled(enabled);
    }

    private void RefreshButtonPositions()
    {
        shareButtonContainer.GetParentContainer().refreshRect();
    }

    /// <summary>
    /// Entry point called by the owner of the dialog, and again by the profile-update handler with
    /// the same building and feature to rebuild the whole popup.
    /// </summary>
    public void ShowRecordsBuilding(MOBuilding building, RecordsBuildingFeature feature)
    {
        Debug.Log("ShowRecordsBuilding(UPBuilding building):" + building);

        m_profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();

        m_building = building;
        m_recordsInfo = m_building.BuildingInfo.GetAbility<RecordsUnlock>();
        m_recordsState = m_building.BuildingState.RecordsProperty;
        m_recordsFeature = feature;

        IxleNor.Debug.Assert(m_building != null, "building is null");
        IxleNor.Debug.Assert(m_recordsInfo != null, "building must have records feature info " + m_building.BuildingInfo + ", " + m_building.BuildingState);
        IxleNor.Debug.Assert(m_recordsState != null, "building must have records feature state " + m_building.BuildingInfo + ", " + m_building.BuildingState);
        IxleNor.Debug.Assert(m_recordsFeature != null, "must specify records feature controller " + m_building.BuildingInfo + ", " + m_building.BuildingState);

        m_visitorMode = m_building.VisitorMode;
        if (m_visitorMode)
        {
            m_owner = FriendVisitingManager.GetInstance().FriendUser;
        }
        else
        {
            m_owner = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile();
        }

        // Competing is only available when visiting a friend's building.
        SetCompeteButton(m_visitorMode);
        DisplayTitle();

        if (m_visitorMode)
        {
            DisplayTableVisitorMode();
        }
        else
        {
            DisplayTableOwnerMode();
        }

        // Run last so the parent container re-lays the buttons after the share button was enabled
        // or disabled.
        RefreshButtonPositions();
    }

    private void OnCollectReward()
    {
        // The popup is dismissed first, then the feature is asked to gather the reward.
        OnDismissed();
        m_recordsFeature.GatherResources();
    }

    private void OnCompeteClick(iGUI.iGUIElement caller)
    {
        // Requires visitor mode and a building placed in a lake slot; the lake's state feeds the
        // generated fishing location.
        IxleNor.Debug.Assert(FriendVisitingManager.GetInstance().FriendUser != null, "Can compete only in visitor mode");

        MOLakeBuildingSlot slot = m_building.SlotObject as MOLakeBuildingSlot;
        IxleNor.Debug.Assert(slot != null, "slot is null");

        MiniGameParams miniGameParams = new MiniGameParams();
        miniGameParams.Location = GameObjectGameSingleton<UserProfileManager>.GetInstance().Records.GenerateFishingLocationForCompetition(m_building.BuildingState, slot.Lake.LakeState);
        miniGameParams.SceneName = miniGameParams.Location.XmlModel.Scene;

        MergeRecordsTableWithMyRecordResult merged = m_profileManager.Records.MergeRecordsTableWithMyRecord(m_owner, m_recordsState);
        Competition competition = new Minigame.Competition();
        competition.standings = merged.entries;
        competition.prizes = m_recordsInfo.Prizes;
        // Duration is multiplied by 60 for competitionDurationSeconds, so a Duration of 30 gives
        // 1800.
        competition.competitionDurationSeconds = m_recordsInfo.Duration * 60f;
        competition.competitionTerm = m_recordsInfo.Term;
        competition.competitionOwnerId = SocialFishing.UserProfile.FriendVisitingManager.GetInstance().FriendUser.UserId;
        competition.competitionOwnerName = SocialFishing.UserProfile.FriendVisitingManager.GetInstance().FriendUser.Profile.Name;
        competition.recordsBuildingUID = m_recordsState.BuildingUID;

        miniGameParams.Competition = competition;

        LOG.Debug(competition.ToString());
        // The popup is dismissed before the minigame scene is launched.
        OnDismissed();

        SceneLoader.LaunchMiniGame(miniGameParams);
    }

    private void OnShareClick(iGUI.iGUIElement caller)
    {
        if (m_shareButtonAction != null)
        {
            m_shareButtonAction();
        }
    }

    private void Share()
    {
        MergeRecordsTableWithMyRecordResult merged = m_profileManager.Records.MergeRecordsTableWithMyRecord(m_owner, m_recordsState);
        string competitionName = MiscLogicHelper.GetRecordCompetitionName(m_recordsInfo.Term);

        if (m_visitorMode)
        {
            int myPlace = merged.myNewPlace;
            RecordEntry[] standings = merged.entries;

            // Callers only reach this branch through DisplayTableVisitorMode, which offered
            // sharing only for a top-three place.
            IxleNor.Debug.Assert(myPlace < standings.Length, "Can share only if in table");

            // The root stays passive while the share request runs; success dismisses the popup,
            // while the second callback and the error path set passive back to false.
            GetRootElement().passive = true;

            ShareingHelper.ShareFriendCompetitionStandings(m_owner.Profile.Name, competitionName, standings, myPlace, delegate()
            {
                OnDismissed();
            },
            delegate()
            {
                GetRootElement().passive = false;
            },
            (error) =>
            {
                GetRootElement().passive = false;
                ShareingHelper.HandleErrorWithMessage("ShareFriendCompetitionStandings", error, GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector.Messages, () =>
                {
                    GetRootElement().passive = false;
                });
            });
        }
        else
        {
            RecordEntry[] standings = merged.entries;

            IxleNor.Debug.Assert(standings.Length > 0, "Can share only if table is not empty");

            GetRootElement().passive = true;

            ShareingHelper.ShareOwnCompetitionStandings(competitionName, standings, delegate()
            {
                OnDismissed();
            },
            delegate()
            {
                GetRootElement().passive = false;
            },
            (error) =>
            {
                GetRootElement().passive = false;
                ShareingHelper.HandleErrorWithMessage("ShareOwnCompetitionStandings", error, GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector.Messages, () =>
                {
                    GetRootElement().passive = false;
                });
            });
        }
    }

    /// <summary>
    /// Plays its own click sound directly, unlike the compete and share buttons, which get
    /// PlayClickSound through a wrapped callback.
    /// </summary>
    private void OnCrossButtonClick(iGUI.iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);

        OnDismissed();
    }

    public void PlayClickSound(iGUI.iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnDismissed()
    {
        // With no subscribers, dismissing does nothing and the popup stays up.
        if (Dismissed != null)
        {
            Dismissed(this);
        }
    }

    private void HandleGameEventsManagerSharedInstanceUserProfileWasUpdated(SocialFishing.UserProfile.UPProfile obj)
    {
        LOG.Info("Refreshing records popup");
        ShowRecordsBuilding(m_building, m_recordsFeature);
    }

    /// <summary>
    /// Number of table rows beyond the top three: it sets the cell count in CreateCells and the
    /// width of the window of places in SetStandingsForCompetition.
    /// </summary>
    protected abstract int AdditionalPlacesCount();

    #region IDialog implementation

    public iGUI.iGUIElement GetRootElement()
    {
        return recordPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);

        // Paired with the removal in OnHide; without it, profile updates would keep rebuilding a
        // hidden popup.
        GameEventsManager.SharedInstance.UserProfileWasUpdated += HandleGameEventsManagerSharedInstanceUserProfileWasUpdated;
    }

    public void OnHide()
    {
        GameEventsManager.SharedInstance.UserProfileWasUpdated -= HandleGameEventsManagerSharedInstanceUserProfileWasUpdated;
    }

    #endregion
}
