/*
 * Wraps the game's server API. Each public method builds its JSON request by hand with
 * string.Format, logs it, and passes it to the shared api.Api from ApiWrapper along with a success
 * lambda and a failure lambda. Replies arrive as strings. Most handlers check that a reply is
 * valid JSON before passing it to the caller's success callback, and otherwise turn the text into
 * an ErrorCode. Transport failures arrive as a message string and go through the same mapping.
 * Account-bound calls use getSessionalErrorCode, which can yield NotAuthorized, while the ping
 * calls use GetErrorCode, which only yields Unknown or LostConnection.
 */
using System;
using System.Collections;
using System.Linq;
using log4net;
using SocialFishing.ServerAPI.JSONModel;

public class ServerAPIManager : GameObjectGameSingleton<ServerAPIManager>
{
    /// <summary>
    /// These are the result categories given to failure callbacks. The shown mappers and checks
    /// produce Unknown, NotAuthorized or LostConnection, never NoError.
    /// </summary>
    public enum ErrorCode
    {
        NoError,
        Unknown,
        NotAuthorized,
        LostConnection,
    }

    static ILog LOG = LogManager.GetLogger(typeof(ServerAPIManager));

    /// <summary>
    /// Reads the "timeout" entry from the _Configs/server config and writes it into the static
    /// api.Constants.TIMEOUT. int.Parse throws if the value is not a whole number, so a bad entry
    /// stops initialisation instead of falling back to a default.
    /// </summary>
    protected override void InitSingletonInstance()
    {
        IxleNor.ConfigReader configReader = new IxleNor.ConfigReader("_Configs/server");
        api.Constants.TIMEOUT = int.Parse(configReader.GetValue("timeout"));
    }
    
    /// <summary>
    /// Looks up the ApiWrapper singleton on every call, so each request uses whatever Api that
    /// wrapper holds at that moment.
    /// </summary>
    public static api.Api ServerApi()
    {
        return ApiWrapper.GetInstance().Api;
    }

    //---------------------------------------------------

    #region Methods which work with Login, Logout

    public void LoginGuest(string deviceID, Hashtable context, Action<object, Hashtable> LoginSucceded, Action<ErrorCode, Hashtable> LoginFailed)
    {
        // Guest login sends the device id twice, as deviceId and as authParams.uuid. The doubled
        // braces are string.Format escapes for literal JSON braces. For example, deviceID "abc"
        // gives {"authType": "gst","deviceId": "abc","authParams": {"uuid": "abc"}}.
        string authJSON = string.Format(@"{{""authType"": ""gst"",""deviceId"": ""{0}"",""authParams"": {{""uuid"": ""{0}""}}}}", deviceID);

        LOG.Debug("LoginGuest request: \n" + authJSON);

        // The context table is never read here. It is handed back unchanged to whichever callback
        // fires, so the caller can match the reply to its own request.
        ServerApi().Auth.Login(authJSON,
            result =>
            {
                LOG.Info("LoginGuest Result: " + result);

                // A reply that is not valid JSON counts as a failure, and its text goes through
                // getSessionalErrorCode. An empty reply therefore maps to NotAuthorized.
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    LoginSucceded(result, context);
                else
                {
                    LOG.Warn("LoginGuest Failed, invalid result: " + result);
                    LoginFailed(getSessionalErrorCode(result), context);
                }
            },
            message =>
            {
                LOG.Warn("LoginGuest Failed, message: " + message);
                LoginFailed(getSessionalErrorCode(message), context);
            });
    }

    /// <summary>
    /// Sends the same request as the overload above but takes no context table. The callbacks
    /// receive only the reply string or the error code.
    /// </summary>
    public void LoginGuest(string deviceID, Action<string> LoginSucceded, Action<ErrorCode> LoginFailed)
    {
        string authJSON = string.Format(@"{{""authType"": ""gst"",""deviceId"": ""{0}"",""authParams"": {{""uuid"": ""{0}""}}}}", deviceID);

        LOG.Debug("LoginGuest request: \n" + authJSON);

        ServerApi().Auth.Login(authJSON,
            result =>
            {
                LOG.Info("LoginGuest Result: " + result);

                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    LoginSucceded(result);
                else
                {
                    LOG.Warn("LoginGuest Failed, invalid result: " + result);
                    LoginFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("LoginGuest Failed, message: " + message);
                LoginFailed(getSessionalErrorCode(message));
            });
    }

    #endregion

    //---------------------------------------------------

    #region Methods which work with Server

    public void GetServerTime(Action<JTime> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("GetServerTime request");
        // Ping replies are mapped with GetErrorCode, which has no not-authorised branch. A bad
        // time reply therefore yields Unknown for null and LostConnection for anything else.
        ServerApi().Ping.GetTime(
            result =>
            {
                LOG.Info("GetServerTime Result: " + ((result != null) ? result : "null"));
                if (!JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                {
                    // Dumps the reply character by character before mapping it, to show exactly
                    // what non-JSON content came back.
                    WriteDetailedResultToLog(result);
                    RequestFailed(GetErrorCode(result));
                }
                else
                {
                    // time is not assigned here. The catch branch returns, so time is always set
                    // by the time the success callback runs.
                    JTime time;
                    try
                    {
                        time = new JTime(result);
                    }
                    catch (Exception e)
                    {
                        LOG.Error(string.Format("GetServerTime Parsing Failed, exception - {0}", e));
                        // A reply that is valid JSON but cannot build a JTime is reported as
                        // LostConnection, the same code callers get for network failures.
                        RequestFailed(ErrorCode.LostConnection);
                        return;
                    }
                    RequestSucceded(time);
                }

            },
            message =>
            {
                LOG.Warn("GetServerTime Failed, message: " + message);
                RequestFailed(GetErrorCode(message));
            });
    }

    public void GetServerVersion(Action<JVersion> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("GetServerVersion request");
        // Follows the same flow as GetServerTime but builds a JVersion, and a parse failure also
        // becomes LostConnection.
        ServerApi().Ping.GetVersion(
            result =>
            {
                LOG.Info("GetServerVersion Result: " + ((result != null) ? result : "null"));
                if (!JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                {
                    WriteDetailedResultToLog(result);
                    RequestFailed(GetErrorCode(result));
                }
                else
                {
                    JVersion version = null;
                    try
                    {
                        version = new JVersion(result);
                    }
                    catch (Exception e)
                    {
                        LOG.Error(string.Format("GetServerVersion Parsing Failed, exception - {0}", e));
                        RequestFailed(ErrorCode.LostConnection);
                        return;
                    }
                    RequestSucceded(version);
                }

            },
            message =>
            {
                LOG.Warn("GetServerVersion Failed, message: " + message);
                RequestFailed(GetErrorCode(message));
            });
    }

    public void GetRandomProfiles(int maxCount, int fromLevel, int toLevel, string profileJSON, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("GetRandomProfiles request");
		// Each number is written as a quoted JSON string under action type start_tournament. For
		// example, maxCount 10, fromLevel 1 and toLevel 5 give "maxPlayers": "10","fromLevel":
		// "1","toLevel": "5".
		string actionJSON = string.Format(
@"{{""account"": {{}},""action"": {{""type"": ""start_tournament"",""params"": {{""maxPlayers"": ""{0}"",""fromLevel"": ""{1}"",""toLevel"": ""{2}""}}}}}}",
			maxCount, fromLevel, toLevel); 
        LOG.Debug("GetRandomProfiles request: \n" + actionJSON);
        // Actions.Execute requests share one envelope: an empty account object plus an action with
        // a type and params. Once a reply passes the JSON check, the caller receives it unparsed.
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("GetRandomProfiles Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("GetRandomProfiles Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("GetRandomProfiles Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }

    public void GetPromos(Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("GetPromos request");
        // string.Format is called with no arguments here, so it only turns the doubled braces into
        // single ones, giving a fixed body with empty params.
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""get_promo_action"",""params"": {{}}}}}}");
        LOG.Debug("GetPromos request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("GetPromos Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("GetPromos Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("GetPromos Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }

    public void GetWhatsNew(Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("GetWhatsNew request");
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""get_whats_new"",""params"": {{}}}}}}");
        LOG.Debug("GetWhatsNew request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("GetWhatsNew Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("GetWhatsNew Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("GetWhatsNew Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }
    public void GetUserProfiles(string[] userIDs, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        // Aggregate starts from an empty string and puts a comma before every id, so {"a","b"}
        // logs as ",a,b". userIDs must not be null, because Aggregate runs on it before the
        // request is sent.
        LOG.Debug("GetUserProfiles request: " + userIDs.Aggregate(string.Empty, (result, id) => result + "," + id));
        ServerApi().Users.Find(userIDs,
            result =>
            {
                LOG.Debug("GetUserProfiles Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("GetUserProfiles Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("GetUserProfiles Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }

    public void LoginFB(string deviceID, string authToken, Action<string> LoginSucceded, Action<ErrorCode> LoginFailed)
    {
        // Facebook login puts the auth token in authParams. The log line below records only the
        // device id, not the token.
        string authJSON = string.Format(@"{{""authType"": ""fbk"",""deviceId"": ""{0}"",""authParams"": {{""authToken"": ""{1}""}}}}", deviceID, authToken);

        LOG.Debug("LoginFB request for device: " + deviceID);

        ServerApi().Auth.Login(authJSON,
            result =>
            {
                LOG.Info("LoginFB result: " + result);

                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    LoginSucceded(result);
                else
                {
                    LOG.Warn("LoginFB Failed, invalid result: " + result);
                    LoginFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("LoginFB Failed, message: " + message);
                LoginFailed(getSessionalErrorCode(message));
            });
    }

    /// <summary>
    /// Builds a JSON array of quoted ids. For example, {"e1","e2"} first becomes ["e1","e2", and
    /// cutting the trailing comma gives ["e1","e2"]. Both callers pass it only non-empty arrays.
    /// </summary>
    private string formCloseEventsString(string[] eventsToClose)
    {
        string closeEventRepresentation = "[";
        for (int i = 0; i < eventsToClose.Length; i++)
        {
            string eventID = eventsToClose[i];
            closeEventRepresentation += "\"" + eventID + "\",";
        }
        //remove last comma
        closeEventRepresentation = closeEventRepresentation.Substring(0, closeEventRepresentation.Length - 1);

        closeEventRepresentation += "]";
        return closeEventRepresentation;
    }


    public void UpdateProfile(string profileJSON, string[] eventsToClose, string userId, Action UpdateProfileSucceded, Action<ErrorCode> UpdateProfileFailed)
    {
        // A null userId falls back to the UserId of the current profile held by
        // UserProfileManager.
        if (userId == null)
            userId = UserProfileManager.GetInstance().GetProfile().UserId;

        string updateJSON;
        // The closeEvents field is added only when there are ids to close. A null or empty array
        // sends just profile and userId.
        if (eventsToClose == null || eventsToClose.Length == 0)
        {
            // profileJSON is inserted unquoted, so it must already be JSON object text. userId is
            // wrapped in quotes.
            updateJSON = string.Format(@"{{""profile"": {0},""userId"": ""{1}""}}", profileJSON, userId);
        }
        else
        {
            string closeEventRepresentation = formCloseEventsString(eventsToClose);
            updateJSON = string.Format(@"{{""profile"": {0},""closeEvents"": {1},""userId"": ""{2}""}}", profileJSON, closeEventRepresentation, userId);
        }

        LOG.Debug("UpdateProfile request: \n" + updateJSON);
        // An empty profile is only logged as an error, and the request is still sent.
        if (profileJSON.Equals(string.Empty))
        {
            LOG.Error("ALARM!!! Sending empty profile to the server!");
        }

        ServerApi().Account.UpdateProfile(updateJSON,
            result =>
            {
                LOG.Debug("UpdateProfile Success: " + result);

                // The call succeeds only if the reply is valid JSON that parses as a
                // JUserIdResponse. If either step fails the caller gets NotAuthorized, while a
                // reply naming a different userId is only logged.
                if (CheckServerResponseWithUserId(result, "UpdateProfile", userId))
                    UpdateProfileSucceded();
                else
                    UpdateProfileFailed(ErrorCode.NotAuthorized);
            },
            message =>
            {
                LOG.Warn("UpdateProfile Failed, msg: " + message);
                UpdateProfileFailed(getSessionalErrorCode(message));
            });
    }

    public void CloseEvents(string[] eventIDs, string userId, Action CloseEventSucceded, Action<ErrorCode> CloseEventFailed)
    {
        IxleNor.Debug.Assert(eventIDs != null, "eventIDs array can not be empty");
        // An empty id list reports success at once without contacting the server.
        if (eventIDs.Length == 0)
        {
            CloseEventSucceded();
            return;
        }

        if (userId == null)
            userId = UserProfileManager.GetInstance().GetProfile().UserId;

        //convert string[] to JSON
        string eventsIDList = formCloseEventsString(eventIDs);

        //form JSON with events to close and user id
        string requestJSON = string.Format(@"{{""eventIds"": {0},""userId"": ""{1}""}}", eventsIDList, userId);

        LOG.Debug("CloseEvent request: \n" + requestJSON);

        // The reply is judged by the same CheckServerResponseWithUserId rules as UpdateProfile, so
        // a non-JSON or unparsable reply becomes NotAuthorized.
        ServerApi().Account.CloseEvent(requestJSON,
            result =>
            {
                LOG.Debug("CloseEvent Success: " + result);

                if (CheckServerResponseWithUserId(result, "CloseEvent", userId))
                    CloseEventSucceded();
                else
                    CloseEventFailed(ErrorCode.NotAuthorized);
            },
            message =>
            {
                LOG.Warn("CloseEvent Failed, message: " + message);
                CloseEventFailed(getSessionalErrorCode(message));
            });
    }

    public void Logout(string loginEventID, Action LogoutSucceded, Action<ErrorCode> LogoutFailed)
    {
        // The logout body identifies the login event to end by its id, inside a loginEvent object.
        string authJSON = string.Format(@"{{""loginEvent"":{{""id"": ""{0}""}}}}", loginEventID);

        LOG.Debug("Logout request: \n" + authJSON);

        ServerApi().Auth.Logout(authJSON,
            result =>
            {
                LOG.Debug("Logout Success: " + result);

                // The reply content is ignored here. Any reply that reaches this lambda counts as
                // a successful logout.
                LogoutSucceded();
            },
            message =>
            {
                LOG.Warn("Logout Failed, message: " + message);
                LogoutFailed(getSessionalErrorCode(message));
            });
    }

    public void RequestEvents(Action<string> RequestEventsSucceded, Action<ErrorCode> RequestEventsFailed)
    {
        LOG.Debug("RequestEvents request.");

        ServerApi().Account.GetEvents(
            result =>
            {
                LOG.Debug("RequestEvents Success: " + result);
                // An empty reply is tested before the JSON check and reported as NotAuthorized,
                // matching how getSessionalErrorCode treats an empty description.
                if (result.Equals(string.Empty))
                {
                    LOG.WarnFormat("RequestEvents result is empty, so we treat it as 401");
                    RequestEventsFailed(ErrorCode.NotAuthorized);
                }
                else if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestEventsSucceded(result);
                else
                {
                    LOG.Warn("RequestEvents Failed, invalid result: " + result);
                    RequestEventsFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("RequestEvents Failed, message: " + message);
                RequestEventsFailed(getSessionalErrorCode(message));
            });
    }

    public void CreateNewUser(string userId, Action CreateSucceded, Action<ErrorCode> CreateFailed)
    {
        LOG.Debug("CreateNewUser request.");

        // A new user is created with an empty profile object.
        string newUserJSON = string.Format(@"{{""userId"": ""{0}"",""profile"":{{}}}}", userId);

        LOG.Debug("CreateNewUser request: \n" + newUserJSON);

        ServerApi().Users.Create(newUserJSON,
            result =>
            {
                LOG.Debug("CreateNewUser Success: " + result);

                // Any reply that reaches this lambda counts as success, and its content is not
                // checked.
                CreateSucceded();
            },
            message =>
            {
                LOG.Warn("CreateNewUser Failed, message: " + message);
                CreateFailed(getSessionalErrorCode(message));
            });
    }

    /// <summary>
    /// convert a json object containing all the params for the event.  This way, we can attach any sort of payload
    /// </summary>
    public void PostCustomEvent(string userId, string evnt, Action PostEventSucceded, Action<ErrorCode> PostEventFailed)
    {
        LOG.Debug("PostCustomEvent request.");

        // evnt is inserted raw as the value of "event", so it must already be JSON text. For
        // example, userId "u" and {"type":"x"} give {"userId": "u","event":{"type":"x"}}.
        string postEventJSON = string.Format(@"{{""userId"": ""{0}"",""event"":{1}}}", userId, evnt);

        LOG.Debug("PostCustomEvent request: \n" + postEventJSON);

        ServerApi().Users.SendEvent(postEventJSON,
            result =>
            {
                LOG.Debug("PostCustomEvent Success: " + result);

                PostEventSucceded();
            },
            message =>
            {
                LOG.Warn("PostCustomEvent Failed, message: " + message);
                PostEventFailed(getSessionalErrorCode(message));
            });
    }
    

    #endregion

    //---------------------------------------------------

    #region Actions

	public void GetTournaments(string ageId, string sexId, string countryId, int level, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Info("GetTournaments request");
        // level is sent as a quoted string like the other params, so level 7 gives "level": "7".
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""gt_get_tournaments"",""params"": {{""age_id"": ""{0}"",""sex_id"": ""{1}"",""country_id"": ""{2}"",""level"": ""{3}""}}}}}}", ageId, sexId, countryId, level);
        LOG.Debug("GetTournaments request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("GetTournaments Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("GetTournaments Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("GetTournaments Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }

    public void StartTournamentSession(string tournamentId, string playerName, bool overrideExisting, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Info("StartTournamentSession request: " + tournamentId);
        // override_existing is written as a bare JSON boolean rather than a string. Double quotes
        // are stripped from the player name so it cannot end its JSON string early; for example,
        // Bob "B" is sent as Bob B.
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""gt_start_session"",""params"": {{""tournament_id"": ""{0}"",""override_existing"": {1},""player_name"": ""{2}""}}}}}}", tournamentId, (overrideExisting ? "true" : "false"), playerName.Replace("\"", string.Empty));
        LOG.Debug("StartTournamentSession request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("StartTournamentSession Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("StartTournamentSession Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("StartTournamentSession Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }
    public void RequestFish(string tournamentSessionId, string rodId, string reelId, string baitId, string foodId, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        // foodId may be null, and the log then shows the word null in that position.
        LOG.InfoFormat("RequestFish request: {0}/{1}/{2}/{3}/{4}", tournamentSessionId, rodId, reelId, baitId, (foodId != null ? foodId : "null"));
        string actionJSON;
        // food_id is sent only when foodId is neither null nor empty. Otherwise the params carry
        // just the session, rod, reel and bait ids.
        if (foodId != null && !foodId.Equals(string.Empty))
            actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""gt_generate_fish"",""params"": {{""session_id"": ""{0}"",""rod_id"": ""{1}"",""reel_id"": ""{2}"",""bait_id"": ""{3}"",""food_id"": ""{4}""}}}}}}", tournamentSessionId, rodId, reelId, baitId, foodId);
        else
            actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""gt_generate_fish"",""params"": {{""session_id"": ""{0}"",""rod_id"": ""{1}"",""reel_id"": ""{2}"",""bait_id"": ""{3}""}}}}}}", tournamentSessionId, rodId, reelId, baitId);
        LOG.Debug("RequestFish request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("RequestFish Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("RequestFish Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("RequestFish Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }
    public void CatchFish(string tournamentSessionId, string uniqueFishNumber, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Info("CatchFish request: " + tournamentSessionId);
        // uniqueFishNumber is sent as a string under a camelCase key, while the session id uses
        // the snake_case key session_id.
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""gt_catch_fish"",""params"": {{""session_id"": ""{0}"",""uniqueFishNumber"": ""{1}""}}}}}}", tournamentSessionId, uniqueFishNumber);
        LOG.Debug("CatchFish request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("CatchFish Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("CatchFish Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("CatchFish Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }
    public void AlwaysError(string tournamentSessionId, Action<string> RequestSucceded, Action<ErrorCode> RequestFailed)
    {
        LOG.Debug("AlwaysError request");
        // Sends a fixed body with action type always_error and empty params. The reply goes
        // through the same JSON check and error mapping as the other actions.
        string actionJSON = string.Format(@"{{""account"": {{}},""action"": {{""type"": ""always_error"",""params"": {{}}}}}}");
        LOG.Debug("AlwaysError request: \n" + actionJSON);
        ServerApi().Actions.Execute(actionJSON,
            result =>
            {
                LOG.Debug("AlwaysError Result: " + result);
                if (JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(result))
                    RequestSucceded(result);
                else
                {
                    LOG.Warn("AlwaysError Failed, invalid result: " + result);
                    RequestFailed(getSessionalErrorCode(result));
                }
            },
            message =>
            {
                LOG.Warn("AlwaysError Failed, message: " + message);
                RequestFailed(getSessionalErrorCode(message));
            });
    }

    #endregion

    //---------------------------------------------------

    #region Common Error handling


    private bool CheckServerResponseWithUserId(string json, string responseName, string userId)
    {
        // A non-JSON reply fails the check, and every caller turns false into NotAuthorized.
        if (!JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(json))
        {
            LOG.WarnFormat("{1} Failed, result is not json: {0}, so we treat it as 401", json, responseName);
            return false;
        }

        JUserIdResponse responseObject;
        try
        {
            responseObject = new JUserIdResponse(json);
        }
        catch (Exception e)
        {
            LOG.Error(string.Format("{1} result Parsing Failed, exception - {0}, so we treat it as 401", e, responseName));
            return false;
        }

        // userId is the id the request was sent for. A mismatch is only logged and does not change
        // the result, so the method returns true for any reply that parses.
        if (!userId.Equals(responseObject.userId))
            LOG.Error(string.Format("{2} has unexpectedly updated another user's profile: current user id {0}, updated user id {1}", userId, responseObject.userId, responseName));

        return true;
    }

    private bool IsLostConnectionError(string errorDescription)
    {
        // Recognising network errors is left entirely to
        // FBRequestsHelper.IsNetworkErrorDescription.
        return FBRequestsHelper.IsNetworkErrorDescription(errorDescription);
    }

    private bool IsNotAuthorizedError(string errorDescription)
    {
        // Matches "401" anywhere in the text, either authentication-challenge phrase in any letter
        // case, or an empty description. For example, "HTTP 401 Unauthorized" and "" both count as
        // not authorised.
        return errorDescription.Contains("401") || errorDescription.ToLower().Contains("received authentication challenge") || errorDescription.ToLower().Contains("no authentication challenges found") || errorDescription.Equals(string.Empty);
    }

    /// <summary>
    /// The order of checks matters. The 401 test runs first, so a text containing both 401 and 500
    /// maps to NotAuthorized. The 400 and 500 tests need a space beside the number, so "HTTP/1.1
    /// 500 Internal" matches while "5001" on its own does not. Only null yields Unknown.
    /// </summary>
    private ErrorCode getSessionalErrorCode(string errorDescription)
    {
        if (errorDescription == null)
            return ErrorCode.Unknown;

        if (IsNotAuthorizedError(errorDescription))
            return ErrorCode.NotAuthorized;

        if (errorDescription.Contains(" 400") || errorDescription.Contains("400 "))
        {
            LOG.Error("Bad request error: " + errorDescription);
            // Bad requests and server errors still reach callers as LostConnection. Only the log
            // level separates them from network failures.
            return ErrorCode.LostConnection;
        }

        if (errorDescription.Contains(" 500") || errorDescription.Contains("500 "))
        {
            LOG.Error("Internal server error: " + errorDescription);
            return ErrorCode.LostConnection;
        }

        if (IsLostConnectionError(errorDescription))
            return ErrorCode.LostConnection;

        // Any text that none of the tests matched also becomes LostConnection, after a warning, so
        // callers never see Unknown for a non-null description.
        LOG.Warn("Unknown server api error code: " + errorDescription);
        return ErrorCode.LostConnection;
    }

    /// <summary>
    /// Applies the same mapping as getSessionalErrorCode without the not-authorised test. A
    /// description containing "401", or an empty one, therefore ends as LostConnection here.
    /// </summary>
    private ErrorCode GetErrorCode(string errorDescription)
    {
        if (errorDescription == null)
            return ErrorCode.Unknown;

        if (errorDescription.Contains(" 400") || errorDescription.Contains("400 "))
        {
            LOG.Error("Bad request error: " + errorDescription);
            return ErrorCode.LostConnection;
        }

        if (errorDescription.Contains(" 500") || errorDescription.Contains("500 "))
        {
            LOG.Error("Internal server error: " + errorDescription);
            return ErrorCode.LostConnection;
        }

        if (IsLostConnectionError(errorDescription))
            return ErrorCode.LostConnection;

        LOG.Warn("Unknown server api error code: " + errorDescription);
        return ErrorCode.LostConnection;
    }

    /// <summary>
    /// Logs the reply, then its length, then each UTF-16 code unit as a number, so "ab" logs 97 and
    /// 98. A null reply stops after the first line.
    /// </summary>
    private void WriteDetailedResultToLog(string result)
    {
        LOG.Warn("Request result: " + result);
        if (result == null)
            return;
        LOG.Warn("Request result length: " + result.Length);
        for (int i = 0; i < result.Length; ++i)
            LOG.WarnFormat("Request result[{0}]: {1}", i, (int)result[i]);
    }

    #endregion

}
