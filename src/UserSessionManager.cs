using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;

/// <summary>
/// What the game calls to talk to the game server: logs in (guest or social) and out, installs
/// the logged-in profile in UserProfileManager (a new player gets the starter profile, saved at
/// once), fetches and closes events, fetches other users, sends events to a user and runs the
/// server actions. Every call goes through the ServicesInteractionManager queue, whose connection
/// events it passes on.
/// </summary>
public class UserSessionManager : GameObjectGameSingleton<UserSessionManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(UserSessionManager));

    public event Action SessionExpiredEvent;
    public event Action SuccessfulConnectionEvent;
    public event Action LostConnectionEvent;
    public event Action LogoutEvent;
    public event Action<UPRecordSetEvent[]> RecordSetEventsHandler;
    public event Action<UPCrossPromotionRewardGivenEvent[]> CrossPromotionRewardEventsHandler;
    public event Action<UPGlobalTournamentResultEvent[]> GlobalTournamentResultEventsHandler;

    private bool m_isAuthorized;
    private USBaseLoginResult.LoginType m_loginType;
    private string m_loginEventId;

    private ServicesInteractionManager SIM
    {
        get { return ServicesInteractionManager.GetInstance(); }
    }

    protected override void InitSingletonInstance()
    {
        LOG.Info("InitSingletonInstance");
        SIM.SessionExpiredEvent += () => { if (SessionExpiredEvent != null) SessionExpiredEvent(); };
        SIM.LostConnectionEvent += () => { if (LostConnectionEvent != null) LostConnectionEvent(); };
        SIM.SuccessfulConnectionEvent += () => { if (SuccessfulConnectionEvent != null) SuccessfulConnectionEvent(); };
    }

    public bool IsAuthorized()
    {
        return m_isAuthorized;
    }

    public bool IsUserAGuest()
    {
        return m_isAuthorized && m_loginType == USBaseLoginResult.LoginType.Guest;
    }

    #region Login, logout

    public void AutoLogin(Action<USAutoLoginResult> resultHandler, Action<USAutoLoginError> errorHandler)
    {
        SIM.AutoLogin(result => { OnLoggedIn(result); resultHandler(result); }, errorHandler);
    }

    public void LoginGuest(Action<USGuestLoginResult> resultHandler, Action<USGuestLoginError> errorHandler)
    {
        SIM.LoginGuest(result => { OnLoggedIn(result); resultHandler(result); }, errorHandler);
    }

    public void LoginFB(Action<USFBLoginResult> resultHandler, Action<USFBLoginError> errorHandler)
    {
        SIM.LoginFB(result => { OnLoggedIn(result); resultHandler(result); }, errorHandler);
    }

    public void LoginFBWithGuestUpgrade(Action<USLoginFBWithGuestUpgradeResult> resultHandler, Action<USLoginFBWithGuestUpgradeError> errorHandler)
    {
        SIM.LoginFBWithGuestUpgrade(result => { OnLoggedIn(result); resultHandler(result); }, errorHandler);
    }

    /// <summary>
    /// Ends the session on the server; the handler is called whether the server answered or not.
    /// </summary>
    public void Logout(Action<USLogoutResult> resultHandler)
    {
        LOG.Info("Logout");
        Action<USLogoutResult> onLogout = result =>
        {
            ForgetSession();
            resultHandler(result);
        };
        if (m_loginType == USBaseLoginResult.LoginType.Guest)
            SIM.GuestLogout(m_loginEventId, onLogout);
        else
            SIM.FBLogout(m_loginEventId, onLogout);
    }

    /// <summary>
    /// Gives up a session the server cannot be reached for: the queued requests fail as lost
    /// connection, the session is forgotten and the login scene is loaded.
    /// </summary>
    public void EmergencyLogout(SceneLoader.LoginSceneParams loginSceneParams)
    {
        LOG.Warn("EmergencyLogout");
        SIM.ForceAllRequestsToHandleLostConnection();
        ForgetSession();
        SceneLoader.LoadLoginLevel(loginSceneParams);
    }

    /// <summary>
    /// Sends again the request that stopped the queue on a lost connection.
    /// </summary>
    public void RepeatNetworkRequest()
    {
        LOG.Info("RepeatNetworkRequest");
        if (SIM.State == ServicesInteractionManager.WorkingState.Paused)
            SIM.Resume();
    }

    private void OnLoggedIn(USBaseLoginResult result)
    {
        LOG.Info("Logged in: " + result.UserId + ", " + result.Type);
        m_isAuthorized = true;
        m_loginType = result.Type;
        UPEvent[] events = result.InitialEvents ?? new UPEvent[0];
        UPEvent loginEvent = events.FirstOrDefault(e => e is UPLoginEvent);
        m_loginEventId = loginEvent != null ? loginEvent.ID : null;

        bool isNewPlayer = result.Profile == null;
        if (isNewPlayer)
        {
            LOG.Info("New player, the starter profile is made");
            result.Profile = new UPUser(result.UserId);
            // As the profile upgrade does, the social network's name, and a player with no name gets the placeholder name.
            string nameFromFB = result is USFBLoginResult ? ((USFBLoginResult)result).NameFromFB
                : result is USLoginFBWithGuestUpgradeResult ? ((USLoginFBWithGuestUpgradeResult)result).NameFromFB : null;
            result.Profile.Profile.Name = !string.IsNullOrEmpty(nameFromFB) ? nameFromFB : Localization.Translate("IDS_GUEST_PROFILE_INCOGNITO");
            // The guest login routine marks only a parsed profile as a guest's; a new guest is marked here.
            if (result.Type == USBaseLoginResult.LoginType.Guest)
                LocalAccountCredentials.GetInstance().SetGuestFlag(true);
        }
        UserProfileManager.GetInstance().SetProfile(result.Profile);
        if (isNewPlayer)
            UserProfileManager.GetInstance().UpdateProfile();
        DispatchEvents(events);
    }

    private void ForgetSession()
    {
        m_isAuthorized = false;
        m_loginEventId = null;
        api.Session.ClearSessionCookie();
        if (LogoutEvent != null)
            LogoutEvent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Fetches the events waiting for the player and passes them on as at login.
    /// </summary>
    public void RequestEvents(Action<USRequestEventsResult> resultHandler, Action<USRequestEventsError> errorHandler)
    {
        SIM.RequestEvents(result => { DispatchEvents(result.Events); resultHandler(result); }, errorHandler);
    }

    public void CloseEvents(string[] eventsIds, Action<USCloseEventsResult> resultHandler, Action<USCloseEventsError> errorHandler)
    {
        SIM.CloseEvents(eventsIds, UserProfileManager.GetInstance().GetUserID(), resultHandler, errorHandler);
    }

    public void PostCustomEvent(string toUser, UPEvent evnt, Action<USPostCustomEventResult> resultHandler, Action<USPostCustomEventError> errorHandler)
    {
        SIM.PostCustomEvent(toUser, evnt.Serialize2JSON(), resultHandler, errorHandler);
    }

    /// <summary>
    /// Record tables sent by friends go to RecordSetEventsHandler; when someone handled them they
    /// are closed with the next profile save. Cross-promotion rewards go to
    /// CrossPromotionRewardEventsHandler, which closes them as it pays them, and the results of
    /// global tournaments to GlobalTournamentResultEventsHandler, which closes them as it keeps
    /// them. Other events stay open on the server.
    /// </summary>
    private void DispatchEvents(UPEvent[] events)
    {
        UPCrossPromotionRewardGivenEvent[] rewardEvents = events.OfType<UPCrossPromotionRewardGivenEvent>().ToArray();
        if (rewardEvents.Length > 0 && CrossPromotionRewardEventsHandler != null)
            CrossPromotionRewardEventsHandler(rewardEvents);
        UPGlobalTournamentResultEvent[] resultEvents = events.OfType<UPGlobalTournamentResultEvent>().ToArray();
        if (resultEvents.Length > 0 && GlobalTournamentResultEventsHandler != null)
            GlobalTournamentResultEventsHandler(resultEvents);
        UPRecordSetEvent[] recordSetEvents = events.OfType<UPRecordSetEvent>().ToArray();
        if (recordSetEvents.Length > 0 && RecordSetEventsHandler != null)
        {
            RecordSetEventsHandler(recordSetEvents);
            UserProfileManager.GetInstance().UpdateProfile(recordSetEvents.Select(e => e.ID).ToArray());
        }
    }

    #endregion

    #region Users

    public void GetUserProfiles(string[] userIDs, Action<USGetProfilesResult> resultHandler, Action<USGetProfilesError> errorHandler)
    {
        SIM.GetUserProfiles(userIDs, resultHandler, errorHandler);
    }

    public void GetRandomUserProfiles(int maxCount, int fromLevel, int toLevel, Action<USGetProfilesResult> resultHandler, Action<USGetProfilesError> errorHandler)
    {
        SIM.GetRandomUserProfiles(maxCount, fromLevel, toLevel, string.Empty, resultHandler, errorHandler);
    }

    #endregion

    #region Actions

    public void GetWhatsNew(Action<USGetWhatsNewResult> resultHandler, Action<USGetWhatsNewError> errorHandler)
    {
        SIM.GetWhatsNew(resultHandler, errorHandler);
    }

    public void GetPromos(Action<USGetPromosResult> resultHandler, Action<USGetPromosError> errorHandler)
    {
        SIM.GetPromos(resultHandler, errorHandler);
    }

    public void GetGlobalTournaments(string ageId, string sexId, string countryId, int level, Action<USGetGlobalTournamentsResult> resultHandler, Action<USGetGlobalTournamentsError> errorHandler)
    {
        SIM.GetGlobalTournaments(ageId, sexId, countryId, level, resultHandler, errorHandler);
    }

    public void StartGlobalTournament(string tournamentId, string playerName, bool overrideExisting, Action<USStartGlobalTournamentResult> resultHandler, Action<USStartGlobalTournamentError> errorHandler)
    {
        SIM.StartGlobalTournament(tournamentId, playerName, overrideExisting, resultHandler, errorHandler);
    }

    /// <summary>
    /// Asks for the next fish of a tournament session for the equipped tackle; a lure stands in
    /// for missing baits. Missing tackle fails at once.
    /// </summary>
    public void RequestGlobalTournamentFish(string sessionId, UPRod rod, UPReelAndLine reel, UPBaits baits, UPLure lure, UPWorkingFishFood fishFood,
                                            Action<USRequestGlobalTournamentFishResult> resultHandler, Action<USRequestGlobalTournamentFishError> errorHandler)
    {
        UPBaseItem bait = baits != null ? (UPBaseItem)baits : lure;
        if (rod == null)
            errorHandler(new USRequestGlobalTournamentFishError(USRequestGlobalTournamentFishError.ErrorCode.RodIsNotSet));
        else if (reel == null)
            errorHandler(new USRequestGlobalTournamentFishError(USRequestGlobalTournamentFishError.ErrorCode.ReelIsNotSet));
        else if (bait == null)
            errorHandler(new USRequestGlobalTournamentFishError(USRequestGlobalTournamentFishError.ErrorCode.BaitsIsNotSet));
        else
            SIM.RequestGlobalTournamentFish(sessionId, rod.ItemRaw.id, reel.ItemRaw.id, bait.ItemRaw.id,
                                            fishFood != null ? fishFood.FishFood.ID : null, resultHandler, errorHandler);
    }

    public void CatchGlobalTournamentFish(string sessionId, string uniqueFishNumber, Action<USCatchGlobalTournamentFishResult> resultHandler, Action<USCatchGlobalTournamentFishError> errorHandler)
    {
        SIM.CatchGlobalTournamentFish(sessionId, uniqueFishNumber, resultHandler, errorHandler);
    }

    #endregion
}
