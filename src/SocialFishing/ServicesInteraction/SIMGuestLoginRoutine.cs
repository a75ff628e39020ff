using UnityEngine;
using System.Collections;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using System.Collections.Generic;
using log4net;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServicesInteraction
{
    /// <summary>
    /// SI use case "Login to server by DID"
    /// </summary>
    public class SIMGuestLoginRoutine : ISIMRoutine
    {
        private static ILog LOG = LogManager.GetLogger(typeof(SIMGuestLoginRoutine));
        //===============================================
        // Public properties
        //===============================================
        /// <summary>
        /// The Result of the parent query.
        /// </summary>
		public USGuestLoginResult Result { get; private set; }

        /// <summary>
        /// The Error of the parent query.
        /// </summary>
		public USGuestLoginError Error { get; private set; }

        //===============================================
        // Private fields
        //===============================================

        private bool m_answerReceived;

        /// <summary>
        /// Constructor
        /// </summary>
        public SIMGuestLoginRoutine()
        {
        }

        /// <summary>
        /// Implementation of the abstract method that executes walk throught the flow
        /// </summary>
        public override IEnumerator Run()
        {
            LOG.Info("SIMGuestLoginRoutine");

            Result = null;
            Error = null;
            // The flag is a field here because the callbacks are methods rather than lambdas; it
            // is reset so a rerun waits again.
            m_answerReceived = false;

            // The device id is read or created before the request, so even the first login sends a
            // device id.
            GameObjectGameSingleton<ServerAPIManager>.GetInstance().LoginGuest(
                   LocalAccountCredentials.GetInstance().GetOrCreateDeviceID(),
                   OnServerResult,
                   OnServerError);

            // wait for request finished
            while (!m_answerReceived)
            {
                yield return null;
            }
            // consistency assert
            IxleNor.Debug.Assert(((Result == null) ^ (Error == null)), "Result and error is set/unset together");
        }

        /// <summary>
        /// Handles the result.
        /// </summary>
		public override void HandleResult(object resultHandler, object errorHandler)
        {
			CheckHandlers(resultHandler, typeof(System.Action<USGuestLoginResult>));
			CheckHandlers(errorHandler, typeof(System.Action<USGuestLoginError>));

            // since both objects cannot be null as restriction we should receive at least one not null
            if ((Result != null) && (Error == null))
            {
                LOG.Info("Request success");
                ((System.Action<USGuestLoginResult>)resultHandler)(Result);
            }
            else if ((Result == null) && (Error == null))
            {
                LOG.Error("Result and error objects are null");
				((System.Action<USGuestLoginError>)errorHandler) (new USGuestLoginError(USGuestLoginError.ErrorCode.UnknownError));
            }
            else
            {
                LOG.Warn("Request failed: " + Error.Code);
                ((System.Action<USGuestLoginError>)errorHandler)(Error);
            }
        }

        /// <summary>
        /// Handles lost connection error situation
        /// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			CheckHandlers(errorHandler, typeof(System.Action<USGuestLoginError>));

			LOG.Info("HandleLostConnectionError");

			((System.Action<USGuestLoginError>)errorHandler) (new USGuestLoginError(USGuestLoginError.ErrorCode.LostConnection));
        }

        /// <summary>
        /// Are the some results achived?
        /// </summary>
        public override bool IsRunning()
        {
            return ((Result == null) && (Error == null));
        }

        /// <summary>
        /// Is the error SessionExpired?
        /// </summary>
        public override bool IsSessionExpired()
        {
        	// Guest login does not use an existing session, so this never reports expiry.
        	return false;
        }

        /// <summary>
        /// Is the error LostConnection?
        /// </summary>
        public override bool IsLostConnection()
        {
			return ((Error != null) && (Error.Code == USGuestLoginError.ErrorCode.LostConnection));
        }

        /// <summary>
        /// Request completed callback
        /// </summary>
        private void OnServerResult(string result)
        {
			LOG.InfoFormat("SIMGuestLoginRoutine completed");

            // Parse result
            JObject account = ProfileDeserializer.GetInstance().ParseAccountFromLoginResponse(result);
            string accId = ProfileDeserializer.GetInstance().ParseUserIdFromAccountObject(account);

            UPUser profile = null;

            LOG.Info("Parsing events obtained at authorization");
            // Events are checked before the profile, so an account without a profile still needs
            // readable events to succeed.
            UPEvent[] events = ProfileDeserializer.GetInstance().ParseInitialEvents(account);

            // On can't parse the events
            if (events == null)
            {
                OnParseEventsFailed();
                return;
            }

            // On empty profile
            if (!ProfileDeserializer.GetInstance().IsAccountObjectContainsProfile(account))
            {
                // An account without a profile counts as success, with a null profile and null
                // version; callers must handle both.
                OnEmptyProfileReceived(accId, events);
                return;
            }

            LOG.Info("Parsing profile.");

            // We check profile version
            bool supported = ProfileDeserializer.GetInstance().IsProfileVersionSupported(account);
            // The version is checked before deserialization so an unsupported profile is not
            // parsed.
            if (!supported)
            {
                OnProfileVersionUnsupported();
                return;
            }

            // Filled by reference during deserialization, so it holds the version of the received
            // profile, not 0.0.
            UPVersion version = new UPVersion(0,0);

            // Parse profile
            profile = ProfileDeserializer.GetInstance().DeserializeUserFromObject(account, ref version);
            if (profile == null)
            {
                OnProfileParsingFailed();
                return;
            }

            OnProfileParsingSuccess(accId, profile, version, events);
        }

        /// <summary>
        /// Called when the event parsing failed
        /// </summary>
        private void OnParseEventsFailed()
        {
            LOG.Warn("Events obtained at authorization parsing failed.");
            // Failures in events and profile parsing share ProfilePreparationError.
            Error = new USGuestLoginError(USGuestLoginError.ErrorCode.ProfilePreparationError);
            m_answerReceived = true;
        }

        /// <summary>
        /// Called when the profile version is unsupported
        /// </summary>
        private void OnProfileVersionUnsupported()
        {
            LOG.Warn("Profile version is unsupported.");
			Error = new USGuestLoginError(USGuestLoginError.ErrorCode.UnsupportedProfileVersion);
            m_answerReceived = true;
        }

        /// <summary>
        /// Called when the profile parssing failed
        /// </summary>
        private void OnProfileParsingFailed()
        {
            LOG.Warn("Profile parsing failed.");
			Error = new USGuestLoginError(USGuestLoginError.ErrorCode.ProfilePreparationError);
            m_answerReceived = true;
        }

        /// <summary>
        /// Called when the profile preparation success
        /// </summary>
        private void OnProfileParsingSuccess(string userId, UPUser userProfile, UPVersion initialVersion, UPEvent[] events)
        {
            LOG.Info("Profile parsing success.");

            // The guest flag is set only after a full profile is parsed; the empty-profile path
            // leaves it unchanged.
            LocalAccountCredentials.GetInstance().SetGuestFlag(true);

            Result = new USGuestLoginResult(userId, userProfile, initialVersion, events);

            m_answerReceived = true;
        }

        /// <summary>
        /// Preocesses the scenario, when the account is avaible (authorized), but the profile is not created yet
        /// </summary>
        private void OnEmptyProfileReceived(string userId, UPEvent[] events)
        {
            LOG.Info("The new Profile will be created.");

            Result = new USGuestLoginResult(userId, null, null, events);
            // The flag is set before the backup check, so the waiting coroutine can finish on its
            // next frame.
            m_answerReceived = true;

            ProfileBackuper.GetSharedInstance().CheckBackupExistsAtNewProfile(userId);
        }

        /// <summary>
        /// Called when the network request failed
        /// </summary>
        private void OnServerError(ServerAPIManager.ErrorCode error)
        {
			LOG.WarnFormat("SIMGuestLoginRoutine failed, error == {0}", error);

			Error = new USGuestLoginError(error);

            m_answerReceived = true;
        }
    }
}
