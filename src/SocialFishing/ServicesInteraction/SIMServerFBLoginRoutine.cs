/*
 * Logs in to the game server with a Facebook token and turns the server's reply into a login
 * result. The token comes from the constructor's argument table. Run sends it with the device id
 * to ServerAPIManager.LoginFB and waits until a callback sets m_answerReceived. OnServerResult
 * parses the account, the user id and the initial events, then branches. Events that fail to
 * parse, an unsupported profile version or a profile that fails to deserialize become errors. An
 * account with no profile becomes a result without a profile, and a parsed profile becomes a full
 * result. HandleResult passes the outcome to the caller's typed handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServicesInteraction
{
    public class SIMServerFBLoginRoutine : ISIMRoutine
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMServerFBLoginRoutine));

        // Result
        public USFBLoginResult Result { get; private set; }
        public USFBLoginError Error { get; private set; }

        // Constants
        public static string TokenArgName { get { return "token"; } }

        // Variables
        private bool m_answerReceived;
        /// <summary>
        /// This is the token sent to the server, copied out of the argument table by the
        /// constructor.
        /// </summary>
        private string m_token;

        // Constructors
        public SIMServerFBLoginRoutine(Hashtable arguments)
        {
            // The table must hold a value under the "token" key. It is checked against the string
            // type before the cast below.
            CheckArgument(arguments, TokenArgName, typeof(string));
            // String.Copy gives this routine its own string instance instead of the one stored in
            // the table.
            m_token = String.Copy((string)arguments[TokenArgName]);
        }

        // ISIMRoutine implementation
        public override IEnumerator Run()
        {
            LOG.Info("SIMServerFBLoginRoutine");
            Result = null;
            Error = null;
            m_answerReceived = false;

            // The device id from local credentials is sent alongside the token, and the server's
            // reply arrives through the two callbacks.
            GameObjectGameSingleton<ServerAPIManager>.GetInstance().LoginFB(LocalAccountCredentials.GetInstance().GetOrCreateDeviceID(), m_token, OnServerResult, OnServerError);

            while (!m_answerReceived)
            {
                yield return null;
            }

            // Every path through OnServerResult and OnServerError sets exactly one of Result and
            // Error before raising the flag.
            IxleNor.Debug.Assert((Result != null) ^ (Error != null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler)
        {
            CheckHandlers(resultHandler, typeof(Action<USFBLoginResult>));
            CheckHandlers(errorHandler, typeof(Action<USFBLoginError>));

            if (Result != null && Error == null)
            {
                LOG.Info("Request success");
                ((Action<USFBLoginResult>)resultHandler)(Result);
            }
            else if (Result == null && Error == null)
            {
                LOG.Error("Result and error objects are null");
                ((Action<USFBLoginError>)errorHandler)(new USFBLoginError(USFBLoginError.ErrorCode.UnknownError));
            }
            else
            {
                LOG.Warn("Request failed: " + Error.Code);
                ((Action<USFBLoginError>)errorHandler)(Error);
            }
        }

        public override void HandleLostConnectionError(object errorHandler)
        {
            CheckHandlers(errorHandler, typeof(Action<USFBLoginError>));
            LOG.Info("HandleLostConnectionError");
            ((Action<USFBLoginError>)errorHandler)(new USFBLoginError(USFBLoginError.ErrorCode.LostConnection));
        }

        public override bool IsRunning()
        {
            return Result == null && Error == null;
        }

        public override bool IsSessionExpired()
        {
            return false;
        }

        public override bool IsLostConnection()
        {
            return (Error != null) && (Error.Code == USFBLoginError.ErrorCode.LostConnection);
        }

        // Callbacks
        void OnServerResult(string result)
        {
            LOG.InfoFormat("SIMServerFBLoginRoutine completed");
            // The account object is parsed first. The user id, the events and the profile are all
            // read from it.
            JObject accountObject = ProfileDeserializer.GetInstance().ParseAccountFromLoginResponse(result);
            string userId = ProfileDeserializer.GetInstance().ParseUserIdFromAccountObject(accountObject);
            UPUser userProfile = null;

            LOG.Info("Parsing events obtained at authorization");
            UPEvent[] initialEvents = ProfileDeserializer.GetInstance().ParseInitialEvents(accountObject);
            // Events are checked before the profile, so an events failure is reported even when
            // the profile would parse.
            if (initialEvents == null)
            {
                OnParseEventsFailed();
                return;
            }

            // An account without a profile counts as success, not error. It yields a result with a
            // null profile and a null version.
            if (!ProfileDeserializer.GetInstance().IsAccountObjectContainsProfile(accountObject))
            {
                OnEmptyProfileReceived(userId, initialEvents);
                return;
            }
            else
            {
                // parse profile
                LOG.Info("Parsing profile.");
                if (!ProfileDeserializer.GetInstance().IsProfileVersionSupported(accountObject))
                {
                    OnProfileVersionUnsupported();
                    return;
                }
                // The version starts at 0.0 and is passed by ref so the deserializer can set the
                // profile's actual version.
                UPVersion profileVersion = new UPVersion(0, 0);
                userProfile = ProfileDeserializer.GetInstance().DeserializeUserFromObject(accountObject, ref profileVersion);
                if (userProfile == null)
                {
                    OnProfileParsingFailed();
                    return;
                }
                else
                {
                    OnProfileParsingSuccess(userId, userProfile, profileVersion, initialEvents);
                    return;
                }
            }
        }

        private void OnParseEventsFailed()
        {
            LOG.Warn("Events obtained at authorization parsing failed.");
            // Events and profile parsing failures share ProfilePreparationError.
            Error = new USFBLoginError(USFBLoginError.ErrorCode.ProfilePreparationError);
            m_answerReceived = true;
        }

        private void OnProfileVersionUnsupported()
        {
            LOG.Warn("Profile version is unsupported.");
            Error = new USFBLoginError(USFBLoginError.ErrorCode.UnsupportedProfileVersion);
            m_answerReceived = true;
        }

        private void OnProfileParsingFailed()
        {
            LOG.Warn("Profile parsing failed.");
            Error = new USFBLoginError(USFBLoginError.ErrorCode.ProfilePreparationError);
            m_answerReceived = true;
        }

        private void OnProfileParsingSuccess(string userId, UPUser userProfile, UPVersion initialVersion, UPEvent[] events)
        {
            LOG.Info("Profile parsing success.");
            // The Facebook name is null here because this routine does not fetch it.
            Result = new USFBLoginResult(userId, userProfile, initialVersion, events, null);
            m_answerReceived = true;
        }

        private void OnEmptyProfileReceived(string userId, UPEvent[] events)
        {
            LOG.Info("Empty profile has been received.");
            Result = new USFBLoginResult(userId, null, null, events, null);
            // For an empty profile, the backuper is asked to check for an existing backup under
            // this user id.
            ProfileBackuper.GetSharedInstance().CheckBackupExistsAtNewProfile(userId);
            m_answerReceived = true;
        }

        void OnServerError(ServerAPIManager.ErrorCode error)
        {
            LOG.WarnFormat("SIMServerFBLoginRoutine failed, error == {0}", error);
            // Server error codes are translated by the USFBLoginError constructor.
            Error = new USFBLoginError(error);
            m_answerReceived = true;
        }
    }
}
