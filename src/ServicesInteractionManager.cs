/*
 * Sends game-service calls through one FIFO queue of request descriptors and runs at most one of
 * them at a time. Each public request method packs a request type, its callbacks and a Hashtable
 * of arguments into a RequestDescriptor and enqueues it. Update turns the head descriptor into a
 * routine through SIMRequestsFactory and runs it as a coroutine, leaving the descriptor in the
 * queue until the routine finishes. When it finishes, the descriptor is dequeued and its callbacks
 * are handed to the routine. If the connection was lost, the manager pauses instead, with the
 * descriptor still at the head, so Resume retries it. Runs of UpdateProfile requests are merged
 * before they start, and ForceAllRequestsToHandleLostConnection drains the whole queue through
 * each routine's lost-connection error path.
 */
using log4net;
using System;
using System.Collections;

using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;


/// <summary>
/// State starts as InvalidState, the enum's zero value, until InitSingletonInstance sets it to
/// Active, so Update does nothing before initialization.
/// </summary>
public class ServicesInteractionManager : GameObjectGameSingleton<ServicesInteractionManager>
{
    /// <summary>
    /// Only Active lets Update finish or start requests; Paused is entered through Pause or after a
    /// lost connection.
    /// </summary>
    public enum WorkingState
    {
        InvalidState,
        Active,
        Paused
    }
    
    
    /// <summary>
    /// Holds one queued call. The handlers are typed object so that one descriptor type can carry
    /// any Action&lt;TResult&gt;/Action&lt;TError&gt; pair; they are only passed on to the
    /// routine's HandleResult or HandleLostConnectionError and are never invoked here.
    /// </summary>
    public class RequestDescriptor
    {
        public SocialFishing.ServicesInteraction.SIMRequestsFactory.RequestType requestType;
        /// <summary>
        /// Null for request types built without arguments, such as InitFB or GetServerTime;
        /// GroupProfileUpdateRequests adds a key to it, and it relies on UpdateProfile always
        /// creating the table.
        /// </summary>
        public Hashtable arguments;
        public object resultHandler;
        public object errorHandler;
    };
    
    private static ILog LOG = LogManager.GetLogger(typeof(ServicesInteractionManager));
    
    /// <summary>
    /// Set by ForceAllRequestsToHandleLostConnection and cleared only after
    /// ProcessForcedLostConnectionHandling has emptied the queue; while it is set, Update drains
    /// the queue instead of starting the next request.
    /// </summary>
    private bool m_shouldForceAllRequestsToHandleLostConnection = false;
    
    /// <summary>
    /// Raised from ProcessCompletedRequest inside Update: SessionExpiredEvent fires after the
    /// result was handled and the routine reports an expired session, LostConnectionEvent fires
    /// after pausing, and SuccessfulConnectionEvent fires before any result is handled.
    /// </summary>
    public event Action SessionExpiredEvent;
    public event Action LostConnectionEvent;
    public event Action SuccessfulConnectionEvent;

    /// <summary>
    /// Changed only by initialization, Pause, Resume, ForceAllRequestsToHandleLostConnection and
    /// the lost-connection path in ProcessCompletedRequest.
    /// </summary>
    public WorkingState State
    {
        get;
        private set;
    }
    
    /// <summary>
    /// FIFO of RequestDescriptor objects, also used as the lock object. While a routine runs, the
    /// head is that routine's descriptor, which is why the head is peeked when the routine starts
    /// and dequeued only when it completes.
    /// </summary>
    private Queue RequestsQueue
    {
        get;
        set;
    }

    /// <summary>
    /// The routine built from the queue head; it stays non-null from the start until the Update
    /// that sees it finished, then is reset to null on both the lost-connection path and the normal
    /// path.
    /// </summary>
    private SocialFishing.ServicesInteraction.ISIMRoutine CurrentRequest
    {
        get;
        set;
    }
    
    
    
    ///
    /// PULIC SECTION
    ///
    
    protected override void InitSingletonInstance()
    {
        LOG.Info("InitSingletonInstance");
        
        // The queue has to exist before InitFB enqueues into it; this also puts the InitFB request
        // at the head, so it runs before any request added later.
        RequestsQueue = new Queue();
        InitFB();
        m_shouldForceAllRequestsToHandleLostConnection = false;
        State = WorkingState.Active;
    }

    /// <summary>
    /// Pausing only stops Update from finishing or starting requests; a coroutine that is already
    /// running keeps going, and its completion is processed after the manager is active again.
    /// </summary>
    public void Pause()
    {
        LOG.Info("Pause");
        IxleNor.Debug.Assert(State == WorkingState.Active, "Pause is called twice, it means a logic error");
        State = WorkingState.Paused;
    }

    /// <summary>
    /// After a lost connection, this lets the next Update restart the request left at the queue
    /// head, since that descriptor was never dequeued.
    /// </summary>
    public void Resume()
    {
        LOG.Info("Resume");
        IxleNor.Debug.Assert(State == WorkingState.Paused, "Resume is called twice, it means a logic error");
        State = WorkingState.Active;
    }

    /// <summary>
    /// Sets Active even when paused, so the next Update that finds no running routine hands every
    /// queued descriptor to its error handler, including one left by a lost connection; a routine
    /// still running is waited for first.
    /// </summary>
    public void ForceAllRequestsToHandleLostConnection()
    {
        LOG.Info("ForceAllRequestsToHandleLostConnection");
        m_shouldForceAllRequestsToHandleLostConnection = true;
        State = WorkingState.Active;
    }
    
    /// <summary>
    /// Like the other request methods, this only builds and enqueues a descriptor; the call starts
    /// on a later Update once every request ahead of it is done, and its handlers run from that
    /// Update.
    /// </summary>
    public void GetServerVersion(Action<USGetServerVersionResult> resultHandler, Action<USGetServerVersionError> errorHandler)
    {
        LOG.Info("GetServerVersion");
          
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetServerVersion;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        AddRequestToQueue(request);
    }

    public void GetServerTime(Action<USGetServerTimeResult> resultHandler, Action<USGetServerTimeError> errorHandler)
    {
        LOG.Info("GetServerTime");
          
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetServerTime;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        AddRequestToQueue(request);
    }

    public void AutoLogin(Action<USAutoLoginResult> resultHandler, Action<USAutoLoginError> errorHandler)
    {
        LOG.Info("AutoLogin");
          
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.AutoLogin;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        AddRequestToQueue(request);
    }

    public void LoginGuest(Action<USGuestLoginResult> resultHandler, Action<USGuestLoginError> errorHandler)
    {
        LOG.Info("LoginGuest");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.LoginGuest;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;

        AddRequestToQueue(request);
    }
    
    public void LoginFB(Action<USFBLoginResult> resultHandler, Action<USFBLoginError> errorHandler)
    {
        LOG.Info("LoginFB");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.LoginFB;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;

        AddRequestToQueue(request);
    }


    public void LoginFBWithGuestUpgrade(Action<USLoginFBWithGuestUpgradeResult> resultHandler, Action<USLoginFBWithGuestUpgradeError> errorHandler)
    {
        LOG.Info("LoginFBWithGuestUpgrade");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.FBLoginWithGuestUpgrade;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;

        AddRequestToQueue(request);
    }

    public void GuestLogout(string loginEventID, Action<USLogoutResult> resultHandler)
    {
        LOG.Info("GuestLogout");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GuestLogout;
        request.resultHandler = resultHandler;
        // The single logout callback is stored as both result and error handler, so the routine
        // receives the same delegate for either outcome.
        request.errorHandler = resultHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMGuestLogoutRoutine.LoginEventIDArgName, loginEventID);
        request.arguments = arguments;

        AddRequestToQueue(request);
    }

    public void FBLogout(string loginEventID, Action<USLogoutResult> resultHandler)
    {
        LOG.Info("FBLogout");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.FBLogout;
        request.resultHandler = resultHandler;
        // Same as GuestLogout: one callback serves as both result and error handler.
        request.errorHandler = resultHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMFBLogoutRoutine.LoginEventIDArgName, loginEventID);
        request.arguments = arguments;

        AddRequestToQueue(request);
    }

    /// <summary>
    /// Consecutive UpdateProfile requests at the queue head are merged into the newest one before
    /// it starts. When the queue empties after one of them finishes, a CheckProfileTimeStamp
    /// request is queued.
    /// </summary>
    public void UpdateProfile(string profile, string[] eventsIds, string userId, Action<USUpdateProfileResult> resultHandler, Action<USUpdateProfileError> errorHandler)
    {
        LOG.Info("UpdateProfile");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.UpdateProfile;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMUpdateProfileRoutine.ProfileArgName, profile);
        arguments.Add(SIMUpdateProfileRoutine.UserIdArgName, userId);
        // A null or empty array leaves the key out, so the routine sees no EventsToClose entry
        // rather than an empty one.
        if (eventsIds != null && eventsIds.Length > 0)
        {
            arguments.Add(SIMUpdateProfileRoutine.EventsToCloseArgName, eventsIds);
        }
        request.arguments = arguments;

        AddRequestToQueue(request);
    }

    public void GetPromos(Action<USGetPromosResult> resultHandler, Action<USGetPromosError> errorHandler)
    {
        LOG.Info("GetPromos");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetPromos;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;

        AddRequestToQueue(request);
    }
    public void GetWhatsNew(Action<USGetWhatsNewResult> resultHandler, Action<USGetWhatsNewError> errorHandler)
    {
        LOG.Info("GetWhatsNew");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetWhatsNew;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;

        AddRequestToQueue(request);
    }

    public void GetGlobalTournaments(string ageId, string sexId, string countryId, int level, Action<USGetGlobalTournamentsResult> resultHandler, Action<USGetGlobalTournamentsError> errorHandler)
    {
        LOG.InfoFormat("GetGlobalTournaments: {0}, {1}, {2}, {3}", ageId, sexId, countryId, level);

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetGlobalTournaments;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMGetGlobalTournamentsRoutine.AgeIdArgName, ageId);
        arguments.Add(SIMGetGlobalTournamentsRoutine.SexIdArgName, sexId);
        arguments.Add(SIMGetGlobalTournamentsRoutine.CountryIdArgName, countryId);
        arguments.Add(SIMGetGlobalTournamentsRoutine.LevelArgName, level);
        request.arguments = arguments;

        AddRequestToQueue(request);
    }

    /// <summary>
    /// tournamentId, playerName and the boxed overrideExisting flag go into the arguments under the
    /// routine's own names.
    /// </summary>
    public void StartGlobalTournament(string tournamentId, string playerName, bool overrideExisting, Action<USStartGlobalTournamentResult> resultHandler, Action<USStartGlobalTournamentError> errorHandler)
    {
        LOG.Info("StartGlobalTournament");
        
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.StartGlobalTournament;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMStartGlobalTournamentRoutine.TournamentIdArgName, tournamentId);
        arguments.Add(SIMStartGlobalTournamentRoutine.PlayerNameArgName, playerName);
        arguments.Add(SIMStartGlobalTournamentRoutine.OverrideExistingArgName, overrideExisting);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }
    
    public void RequestGlobalTournamentFish(string sessionId, string rod, string reel, string baits, string fishFood, Action<USRequestGlobalTournamentFishResult> resultHandler, Action<USRequestGlobalTournamentFishError> errorHandler)
    {
        LOG.Info("RequestGlobalTournamentFish");
              
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.RequestGlobalTournamentFish;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMRequestGlobalTournamentFishRoutine.SessionIdArgName, sessionId);
        arguments.Add(SIMRequestGlobalTournamentFishRoutine.RodIdArgName, rod);
        arguments.Add(SIMRequestGlobalTournamentFishRoutine.ReelIdArgName, reel);
        arguments.Add(SIMRequestGlobalTournamentFishRoutine.BaitsIdArgName, baits);
        // Fish food is optional: a null value leaves its key out of the arguments entirely.
        if (fishFood != null)
            arguments.Add(SIMRequestGlobalTournamentFishRoutine.FishFoodIdArgName, fishFood);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }

    public void CatchGlobalTournamentFish(string sessionId, string uniqueFishNumber, Action<USCatchGlobalTournamentFishResult> resultHandler, Action<USCatchGlobalTournamentFishError> errorHandler)
    {
        LOG.Info("CatchGlobalTournamentFish");
        
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.CatchGlobalTournamentFish;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMCatchGlobalTournamentFishRoutine.SessionIdArgName, sessionId);
        arguments.Add(SIMCatchGlobalTournamentFishRoutine.UniqueFishNumberIdArgName, uniqueFishNumber);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }

    public void RequestEvents(Action<USRequestEventsResult> resultHandler, Action<USRequestEventsError> errorHandler)
    {
        LOG.Info("RequestEvents");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.RequestEvents;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        AddRequestToQueue(request);
    }
    
    public void CloseEvents(string[] eventsIds, string currentReferenceUserId, Action<USCloseEventsResult> resultHandler, Action<USCloseEventsError> errorHandler)
    {
        LOG.Info("CloseEvents");
        
        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.CloseEvents;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMCloseEventsRoutine.UserIdArgName, currentReferenceUserId);
        // Unlike UpdateProfile, the events array is added even when it is null or empty.
        arguments.Add(SIMCloseEventsRoutine.EventsToCloseArgName, eventsIds);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }

    public void PostCustomEvent(string toUser, string eventString, Action<USPostCustomEventResult> resultHandler, Action<USPostCustomEventError> errorHandler)
    {
        LOG.Info("PostCustomEvent");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.PostCustomEvent;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMPostCustomEventRoutine.EventStringArgName, eventString);
        arguments.Add(SIMPostCustomEventRoutine.RecepientUserIdArgName, toUser);
        request.arguments = arguments;

        AddRequestToQueue(request);
    }

    public void GetUserProfiles(string[] userIDs, Action<USGetProfilesResult> resultHandler, Action<USGetProfilesError> errorHandler)
    {
        LOG.Info("GetUserProfiles");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetUserProfiles;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMGetUserProfilesRoutine.UserIDsArgName, userIDs);
        request.arguments = arguments;

        AddRequestToQueue(request);
    }
    
    public void GetRandomUserProfiles(int maxCount, int fromLevel, int toLevel, string profileString, Action<USGetProfilesResult> resultHandler, Action<USGetProfilesError> errorHandler)
    {
        LOG.Info("GetRandomUserProfiles");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.GetRandomUserProfiles;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMGetRandomUserProfilesRoutine.MaxCountArgName, maxCount);
        arguments.Add(SIMGetRandomUserProfilesRoutine.FromLevelArgName, fromLevel);
        arguments.Add(SIMGetRandomUserProfilesRoutine.ToLevelArgName, toLevel);
        arguments.Add(SIMGetRandomUserProfilesRoutine.ProfileArgName, profileString);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }
    
    public void IsUserExist(string userID, Action<USIsUserExistResult> resultHandler, Action<USIsUserExistError> errorHandler)
    {
        LOG.Info("IsUserExist: " + userID);

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.IsUserExist;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMIsUserExistRoutine.UserIdArgName, userID);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }

    public void CreateNewUser(string userID, Action<USCreateNewUserResult> resultHandler, Action<USCreateNewUserError> errorHandler)
    {
        LOG.Info("CreateNewUser: " + userID);

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.CreateNewUser;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMCreateNewUserRoutine.UserIdArgName, userID);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }

    /// <summary>
    /// Unlike the other request methods, this sets no handlers, so the routine's HandleResult later
    /// receives two nulls. TryToProcessNextRequest calls it while already holding the queue lock.
    /// </summary>
    public void CheckProfileTimeStamp()
    {
        LOG.Info("CheckProfileTimeStamp");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.CheckProfileTimeStamp;
        // The user id comes from the currently loaded profile; the same id then selects the saved
        // backup whose timeStamp is sent, together with the profile name.
        string userId = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMCheckProfileTimeStampRoutine.UserIdArgName, userId);
        arguments.Add(SIMCheckProfileTimeStampRoutine.TimeStampArgName, ProfileBackuper.GetSharedInstance().LoadProfileBackup(userId).timeStamp);
        arguments.Add(SIMCheckProfileTimeStampRoutine.UserNameArgName, GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Name);
        request.arguments = arguments;
        
        // Nothing starts here; the next Update finds this descriptor at the head of the queue and
        // starts it.
        RequestsQueue.Enqueue(request);
    }

    /// <summary>
    /// The profile object itself goes into the arguments, not a profile string as in UpdateProfile.
    /// </summary>
    public void UpgradeGuestProfileToFB(string loginEventID, UPUser profile, bool forceGuestProfileUpgrade, Action<USGuestProfileUpgradeResult> resultHandler, Action<USGuestProfileUpgradeError> errorHandler)
    {
        LOG.Info("UpgradeGuestProfileToFB");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.UpgradeGuestProfileToFB;
        request.resultHandler = resultHandler;
        request.errorHandler = errorHandler;
        
        Hashtable arguments = new Hashtable();
        arguments.Add(SIMUpgradeProfileRoutine.ProfileArgName, profile);
        arguments.Add(SIMUpgradeProfileRoutine.ForceGuestProfileUpgradeArgName, forceGuestProfileUpgrade);
        arguments.Add(SIMUpgradeProfileRoutine.LoginEventIDArgName, loginEventID);
        request.arguments = arguments;
        
        AddRequestToQueue(request);
    }
    

    /// <summary>
    /// Moves the queue forward one step per call: it finishes a completed routine, then either
    /// drains the queue under the force flag or starts the next request, so at most one routine
    /// runs at a time. Example: with [UpdateProfile A, GetPromos] queued and A just finished, A is
    /// dequeued and handled, then GetPromos starts in the same call.
    /// </summary>
    public void Update()
    {
        if (State != WorkingState.Active)
            return;
        
        // A running routine blocks everything else, including forced lost-connection handling.
        if (CurrentRequest != null && CurrentRequest.IsRunning())
            return;
        
        RequestDescriptor lastProcessedRequest = null;
        // lastProcessedRequest stays null when nothing finished this call or the connection was
        // lost, and null suppresses the profile time stamp check.
        if (CurrentRequest != null && !CurrentRequest.IsRunning())
        {
            lastProcessedRequest = ProcessCompletedRequest();
        }

        // Checked again because ProcessCompletedRequest pauses on a lost connection, and the
        // handlers and events it invokes may call Pause; without this check the next request would
        // start while paused.
        if (State != WorkingState.Active)
            return;

        // The force flag takes priority over starting the next request, so a forced drain never
        // leaves a new routine running.
        if (CurrentRequest == null && m_shouldForceAllRequestsToHandleLostConnection)
        {
            ProcessForcedLostConnectionHandling();
        }
        else if (CurrentRequest == null)
        {
            TryToProcessNextRequest(lastProcessedRequest);
        }
    }
    
    
    
    ///
    /// PRIVATE SECTION
    ///
    
    private void GroupProfileUpdateRequests()
    {
        // Merges a run of UpdateProfile descriptors at the queue head: the first N-1 are dequeued
        // and attached as an array to the Nth under GroupedRequestsArgName, leaving only the
        // newest at the head. Example: [U1, U2, U3, GetPromos] counts 3, removes U1 and U2, and U3
        // carries [U1, U2]. A run of one, or a head of another type, changes nothing.
        object[] requests = RequestsQueue.ToArray();

        int requestsCountToGroup = 0;
        // Counts only the leading run; an UpdateProfile that sits behind any other request type is
        // not merged.
        while (requestsCountToGroup < requests.Length &&
               ((RequestDescriptor)requests[requestsCountToGroup]).requestType == SIMRequestsFactory.RequestType.UpdateProfile)
        {
           requestsCountToGroup++;
        }
        
        if (requestsCountToGroup > 1)
        {
            LOG.InfoFormat("There is {0} consequent update profile requests", requestsCountToGroup);
            
            RequestDescriptor[] requestsToGroup = new RequestDescriptor[requestsCountToGroup - 1];
            for (int i = 0; i < requestsCountToGroup - 1; i++)
            {
                 requestsToGroup[i] = DequeueRequestsFromQueue();
            }
            
            // After the dequeues, the head is the last descriptor of the run, whose arguments
            // table UpdateProfile always creates.
            RequestDescriptor request = PeekRequestsFromQueue();
            request.arguments.Add(SIMUpdateProfileRoutine.GroupedRequestsArgName, requestsToGroup);
        }
    }

    /// <summary>
    /// Called only once CurrentRequest has stopped running. Returns the dequeued descriptor, or
    /// null on a lost connection; in that case the descriptor stays at the head to be retried after
    /// Resume.
    /// </summary>
    private RequestDescriptor ProcessCompletedRequest()
    {
        // The head is still the finished request's descriptor, because it was peeked, not
        // dequeued, when the routine started.
        LOG.Info("The current request is completed: " + PeekRequestsFromQueue().requestType);
        
        if (CurrentRequest.IsLostConnection())
        {
            LOG.Warn("Connection is lost, so currents processing is stopped");
            
            // Pausing before the event is raised means LostConnectionEvent listeners see State as
            // Paused, so they can call Resume or ForceAllRequestsToHandleLostConnection.
            State = WorkingState.Paused;
            CurrentRequest = null;
            if (LostConnectionEvent != null)
                LostConnectionEvent();
            
            return null;
        }
        
        if (SuccessfulConnectionEvent != null)
            SuccessfulConnectionEvent();

        RequestDescriptor request = DequeueRequestsFromQueue();
        // HandleResult receives both handlers and chooses between them; the session-expired check
        // follows, so SessionExpiredEvent fires after the request's own handler.
        CurrentRequest.HandleResult(request.resultHandler, request.errorHandler);
        if (CurrentRequest.IsSessionExpired())
        {
            if (SessionExpiredEvent != null)
                SessionExpiredEvent();
        }
        CurrentRequest = null;
        
        return request;
    }

    /// <summary>
    /// Drains every queued descriptor without running it. Each one gets a fresh routine from the
    /// factory only so that routine can deliver a lost-connection error to the descriptor's
    /// errorHandler; result handlers are not passed.
    /// </summary>
    private void ProcessForcedLostConnectionHandling()
    {
        LOG.Info("ProcessForcedLostConnectionHandling");
        
        lock (RequestsQueue)
        {
            while (RequestsQueue.Count > 0)
            {
                RequestDescriptor descriptor = (RequestDescriptor)RequestsQueue.Dequeue();
                LOG.Info("Forced handling lost connection of: " + descriptor.requestType);
                ISIMRoutine request = SIMRequestsFactory.GetInstance().CreateRequest(descriptor.requestType, descriptor.arguments);
                request.HandleLostConnectionError(descriptor.errorHandler);
            }

            // Cleared inside the lock once the queue is empty, so Update goes back to starting
            // requests and anything enqueued later is processed normally.
            m_shouldForceAllRequestsToHandleLostConnection = false;
        }
    }

    private void TryToProcessNextRequest(RequestDescriptor lastRequestDescriptor)
    {
        lock (RequestsQueue)
        {
            if (RequestsQueue.Count > 0)
            {
                // Grouping happens before the peek, so the routine is built from the newest
                // UpdateProfile descriptor with the older ones attached.
                GroupProfileUpdateRequests();
                
                RequestDescriptor request = PeekRequestsFromQueue();
                LOG.Info("The new request will be fetched from queue: " + request.requestType);
                CurrentRequest = SIMRequestsFactory.GetInstance().CreateRequest(request.requestType, request.arguments);
                // The descriptor stays at the head while the coroutine runs;
                // ProcessCompletedRequest dequeues it.
                StartCoroutine(CurrentRequest.Run());
            }
            else if (lastRequestDescriptor != null && lastRequestDescriptor.requestType == SIMRequestsFactory.RequestType.UpdateProfile)
            {
                // queue is empty, check profile by time stamp
                LOG.Info("All requests have been completed and the last one was UpdateProfile, so check profile on the server");
                // Reached only when the queue is empty and the request that just finished was
                // UpdateProfile, so one time stamp check follows each batch of profile updates.
                // The check is not an UpdateProfile request itself, so it does not trigger another
                // check.
                CheckProfileTimeStamp();
            }
        }
    }
    
    /// <summary>
    /// Takes the queue lock so that enqueues are serialized with the grouping and draining done
    /// under the same lock.
    /// </summary>
    private void AddRequestToQueue(RequestDescriptor request)
    {
        LOG.Info("AddRequestToQueue: " + request.requestType);
        lock (RequestsQueue)
        {
            RequestsQueue.Enqueue(request);
        }
    } 

    /// <summary>
    /// Queue.Peek throws InvalidOperationException on an empty queue; callers use this only where a
    /// descriptor is known to be at the head.
    /// </summary>
    private RequestDescriptor PeekRequestsFromQueue()
    {
        RequestDescriptor request;
        lock (RequestsQueue)
        {
            request = (RequestDescriptor)RequestsQueue.Peek();
        }
        return request;
    }
    
    /// <summary>
    /// Queue.Dequeue also throws on an empty queue; it is called only after a head was confirmed or
    /// counted.
    /// </summary>
    private RequestDescriptor DequeueRequestsFromQueue()
    {
        RequestDescriptor request;
        lock (RequestsQueue)
        {
            request = (RequestDescriptor)RequestsQueue.Dequeue();
        }
        return request;
    }
    
    /// <summary>
    /// Queues the initial InitFB call with no handlers or arguments; as the first entry, it runs
    /// before any request added afterwards.
    /// </summary>
    private void InitFB()
    {
        LOG.Info("InitFB");

        RequestDescriptor request = new RequestDescriptor();
        request.requestType = SIMRequestsFactory.RequestType.InitFB;
        
        AddRequestToQueue(request);
    }
}
