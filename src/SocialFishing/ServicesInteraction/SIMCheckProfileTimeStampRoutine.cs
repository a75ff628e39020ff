/*
 * Checks, after a profile update, that the server holds the expected timestamp and name for one
 * user. Run starts a nested SIMGetUserProfilesRoutine for that single user id through the
 * surrogate MonoBehaviour and waits for it. It then compares the first returned profile against
 * the strings given to the constructor. Mismatches and unexpected profile counts only produce log
 * lines. The only outcome kept is the nested routine's Error when the fetch fails, and
 * IsSessionExpired and IsLostConnection read it. m_isRunning is set at the start of Run and
 * cleared on each exit path.
 */
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using UnityEngine;
using IxleNor.Common;

namespace SocialFishing.ServicesInteraction {
    public class SIMCheckProfileTimeStampRoutine : ISIMRoutine {
        /// <summary>
        /// Set only when the nested profile fetch fails. It stays null after a run that received
        /// profiles, even if the comparisons did not match.
        /// </summary>
        public SocialFishing.UserSession.USGetProfilesError Error {
             get; private set;
        }

        #region Public static properties

        public static string UserIdArgName {
            get { return "userId"; }
        }

        public static string TimeStampArgName {
            get { return "timeStamp"; }
        }

        public static string UserNameArgName {
            get { return "userName"; }
        }

        #endregion
        #region Public constructors

        /// <summary>
        /// All three arguments must be strings. timeStamp is compared as text, so it must use the
        /// same format that StringConverter.DateTime2String produces.
        /// </summary>
        public SIMCheckProfileTimeStampRoutine(Hashtable arguments) {
            CheckArgument(arguments, UserIdArgName, typeof(string));
            CheckArgument(arguments, TimeStampArgName, typeof(string));
            CheckArgument(arguments, UserNameArgName, typeof(string));

            m_userId = string.Copy((string)arguments[UserIdArgName]);
            m_timestamp = string.Copy((string)arguments[TimeStampArgName]);
            m_userName = string.Copy((string)arguments[UserNameArgName]);
           
            // The surrogate supplies the StartCoroutine this routine uses to run the nested fetch.
            m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
            m_isRunning = false;
        }
        #endregion
        #region Public methods

        public override IEnumerator Run() {
            LOG.Info("SIMCheckProfileTimeStampRoutine");
            m_isRunning = true;
            Error = null;

            LOG.Info("GetUserProfiles");
            Hashtable userArguments = new Hashtable();
            // The fetch routine takes an array of ids. A single-element array is passed, so
            // exactly one profile is expected back.
            userArguments.Add(SIMGetUserProfilesRoutine.UserIDsArgName, new string[] { m_userId });
            SIMGetUserProfilesRoutine getUserProfilesRoutine = new SIMGetUserProfilesRoutine(userArguments);
            // Yielding the started coroutine suspends Run until the nested fetch finishes, so its
            // Result and Error are final on the next line.
            yield return m_surrogateMonobehaviour.StartCoroutine(getUserProfilesRoutine.Run());
            if (getUserProfilesRoutine.Result == null) {
                LOG.Warn("GetUserProfiles failed at profile checking");
                // m_isRunning is cleared before yield break; otherwise IsRunning would keep
                // returning true after Run has ended.
                m_isRunning = false;
                Error = getUserProfilesRoutine.Error;
                yield break;
            }

            // Any count other than one is only logged, and both comparisons are skipped, since
            // they read Profiles[0] alone.
            if (getUserProfilesRoutine.Result.Profiles.Length != 1) {
                LOG.ErrorFormat("Server returns {0} profiles at profile checking", getUserProfilesRoutine.Result.Profiles.Length);
            } else {
                // Check timestamp
                string timestampFromServer = StringConverter.GetInstance().DateTime2String(getUserProfilesRoutine.Result.Profiles[0].Profile.TimeStampt);
                // string.Equals is ordinal and case-sensitive here, so any difference in
                // formatting counts as a mismatch.
                if (m_timestamp.Equals(timestampFromServer)) {
                    LOG.Debug("Profile timestamp checking after update has been success");
                } else {
                    LOG.ErrorFormat("Profile timestamp checking after update has been failed, local timestamp:{0}, timestamp from server: {1}", m_timestamp, timestampFromServer);
                }

                // Check name
                string nameFromServer = getUserProfilesRoutine.Result.Profiles[0].Profile.Name;
                if (m_userName.Equals(nameFromServer)) {
                    LOG.Debug("Profile name checking after update has been success");
                } else {
                    LOG.ErrorFormat("Profile name checking after update has been failed, local name:{0}, name from server: {1}", m_userName, nameFromServer);
                }
            }

            m_isRunning = false;
        }

        /// <summary>
        /// No handler is invoked. Callers can observe only IsRunning, Error and the log.
        /// </summary>
        public override void HandleResult(object resultHandler, object errorHandler) {
        }

        public override void HandleLostConnectionError(object errorHandler) {
        }

        public override bool IsRunning() {
            return m_isRunning;
        }

        public override bool IsSessionExpired() {
            return Error != null && Error.Code == USGetProfilesError.ErrorCode.SessionExpired;
        }

        public override bool IsLostConnection() {
            return Error != null && Error.Code == USGetProfilesError.ErrorCode.LostConnection;
        }
        #endregion
        #region Private fields
        private static ILog LOG = LogManager.GetLogger(typeof(SIMCheckProfileTimeStampRoutine));

        private bool m_isRunning;

        private string m_userId;
        private string m_timestamp;
        private string m_userName;

        private SurrogateMonobehaviour m_surrogateMonobehaviour;
        #endregion
    }
}
