/*
 * Asks the server to close a set of events for a user. The constructor takes the user id and an
 * array of event ids. Run calls ServerAPIManager.CloseEvents and yields each frame until the
 * success callback or the error callback answers. HandleResult then calls the typed result handler
 * or error handler. The nullable m_result and m_error hold the shared outcome, and IsRunning stays
 * true until one of them is set.
 */
using System.Collections;
using log4net;
using SocialFishing.UserSession;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ServicesInteraction {

    public class SIMCloseEventsRoutine : ISIMRoutine {
        #region Public constructors

        /// <summary>
        /// The user id is copied, but the event array is kept by reference, so the caller and the
        /// routine share the same array.
        /// </summary>
        public SIMCloseEventsRoutine(Hashtable arguments) {
            CheckArgument(arguments, UserIdArgName, typeof(string));
            CheckArgument(arguments, EventsToCloseArgName, typeof(string[]));

            m_userId = string.Copy((string)arguments[UserIdArgName]);
            m_eventsToClose = (string[])arguments[EventsToCloseArgName];
        }

        #endregion

        #region Public static properties

        public static string UserIdArgName {
            get { return "userId"; }
        }

        public static string EventsToCloseArgName {
            get { return "closeEvents"; }
        }

        #endregion

        #region ISIMRoutine implementation

        public override IEnumerator Run() {
            LOG.Info("SIMCloseEventsRoutine");
            m_result = null;
            m_error = null;

            // Either callback sets this flag, and the loop below polls it once per frame.
            bool answerReceived = false;
            ServerAPIManager.GetInstance().CloseEvents(m_eventsToClose, m_userId,
                delegate() {
                    LOG.InfoFormat("SIMCloseEventsRoutine completed");
                    answerReceived = true;
                    // Success carries no payload, so a true in the nullable bool records the
                    // answer, while null means no answer yet.
                    m_result = true;
                },
                delegate(ServerAPIManager.ErrorCode error) {
                    LOG.WarnFormat("SIMCloseEventsRoutine failed, error == {0}", error);
                    m_error = new USCloseEventsError(error);
                    answerReceived = true;
                });
            while(!answerReceived) {
                yield return null;
            }
            // HasValue XOR error: this holds only when exactly one of the two outcomes was stored.
            IxleNor.Debug.Assert(m_result.HasValue ^ (m_error != null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler) {
            CheckHandlers(resultHandler, typeof(System.Action<USCloseEventsResult>));
            CheckHandlers(errorHandler, typeof(System.Action<USCloseEventsError>));

            // Success is reported with a new, empty USCloseEventsResult. If neither field is set,
            // UnknownError is sent. Otherwise m_error is forwarded.
            if(m_result == true && m_error == null) {
                LOG.Info("Request success: " + m_result);
                ((System.Action<USCloseEventsResult>)resultHandler).Invoke(new USCloseEventsResult());
            } else if(m_result == null && m_error == null) {
                LOG.Error("Result and error objects are null");
                ((System.Action<USCloseEventsError>)errorHandler).Invoke(new USCloseEventsError(USCloseEventsError.ErrorCode.UnknownError));
            } else {
                LOG.Warn("Request failed: " + m_error.Code);
                ((System.Action<USCloseEventsError>)errorHandler).Invoke(m_error);
            }
        }

        /// <summary>
        /// Sends LostConnection to the error handler regardless of the stored outcome.
        /// </summary>
        public override void HandleLostConnectionError(object errorHandler) {
            CheckHandlers(errorHandler, typeof(System.Action<USCloseEventsError>));
            LOG.Info("HandleLostConnectionError");
            ((System.Action<USCloseEventsError>)errorHandler).Invoke(new USCloseEventsError(USCloseEventsError.ErrorCode.LostConnection));
        }

        public override bool IsRunning() {
            // Returns true before Run and while it waits; it turns false once a callback stores
            // true or an error.
            return m_result == null && m_error == null;
        }

        public override bool IsSessionExpired() {
            return m_error != null && m_error.Code == USCloseEventsError.ErrorCode.SessionExpired;
        }

        public override bool IsLostConnection() {
            return m_error != null && m_error.Code == USCloseEventsError.ErrorCode.LostConnection;
        }

        #endregion

        #region Private/protected fields

        private static ILog LOG = LogManager.GetLogger(typeof(SIMCloseEventsRoutine));

        private string m_userId;
        private string[] m_eventsToClose;

        private bool? m_result;
        private USCloseEventsError m_error;

        #endregion
    }
}
