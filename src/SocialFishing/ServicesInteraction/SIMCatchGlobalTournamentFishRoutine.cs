/*
 * Runs one catch request for a global tournament fish as a coroutine routine. The constructor
 * takes a session id and a fish number from a Hashtable. Run calls ServerAPIManager.CatchFish and
 * then yields every frame until either the success callback or the error callback has stored its
 * outcome. HandleResult later passes that outcome to a typed result handler or error handler. The
 * shared state is the m_result / m_error pair, and Run expects exactly one of the two to be set
 * when it ends. IsRunning, IsSessionExpired and IsLostConnection all read that pair.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.UserSession;
using UnityEngine;
using IxleNor;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction {
    public class SIMCatchGlobalTournamentFishRoutine : ISIMRoutine {
        /// <summary>
        /// These are the keys under which the constructor looks up its two string arguments, so
        /// callers should fill the Hashtable through these properties.
        /// </summary>
        public static string SessionIdArgName {
            get { return "sessionId"; }
        }

        public static string UniqueFishNumberIdArgName {
            get { return "uniqueFishNumberId"; }
        }

        /// <summary>
        /// Both arguments are checked by name and type through CheckArgument before the casts
        /// below. They are then copied into new string instances, so the routine keeps its own
        /// values.
        /// </summary>
        public SIMCatchGlobalTournamentFishRoutine(Hashtable arguments) {
            CheckArgument(arguments, SessionIdArgName, typeof(string));
            CheckArgument(arguments, UniqueFishNumberIdArgName, typeof(string));

            m_sessionId = string.Copy((string)arguments[SessionIdArgName]);
            m_uniqueFishNumber = string.Copy((string)arguments[UniqueFishNumberIdArgName]);
        }

        public override IEnumerator Run() {
            LOG.Info("SIMCatchGlobalTournamentFishRoutine");
            // Both outcome fields are cleared first, so IsRunning reports true again while a
            // repeated Run waits for its answer.
            m_result = null;
            m_error = null;

            // Both callbacks capture this flag, and the loop below ends only when one of them sets
            // it. If neither callback ever fires, the coroutine never completes.
            bool answerReceived = false;
            ServerAPIManager.GetInstance().CatchFish(m_sessionId, m_uniqueFishNumber,
                delegate(string result) {
                    {
                        LOG.InfoFormat("SIMCatchGlobalTournamentFishRoutine completed, result == {0}", result);
                        // A null payload from a successful call is not parsed and becomes
                        // UnknownError.
                        if (result != null) {
                            var events = UPEvent.DeserializeFromJSON(result);
                            // Each rejection below sets only m_error and then raises the flag. A
                            // parse failure, a count other than one (for example two events), and
                            // a single event that is null or of another type all map to
                            // ParsingError.
                            if (events == null) {
                                LOG.Warn("SIMCatchGlobalTournamentFishRoutine parsing failed");
                                m_error = new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.ParsingError);
                                answerReceived = true;
                            } else if(events.Length != 1) {
                                LOG.Error("CatchGlobalTournamentFish unexpectedly returned not a single event: " + events.Length);
                                m_error = new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.ParsingError);
                                answerReceived = true;
                            } else if(events[0] == null || events[0].Type != UPEvent.EventType.GlobalTournamentCatchedFishResult) {
                                LOG.Error("CatchGlobalTournamentFish unexpectedly returned an event of another type");
                                m_error = new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.ParsingError);
                                answerReceived = true;
                            } else {
                                LOG.InfoFormat("SIMCatchGlobalTournamentFishRoutine CatchSucceded, parsed {0} events", events.Length);
                                // Only events of type GlobalTournamentCatchedFishResult are kept
                                // before taking the first one. A single event of another type is
                                // rejected above, so the filtered array is not empty here.
                                m_result = new USCatchGlobalTournamentFishResult(
                                    Array.ConvertAll<UPEvent, UPGlobalTournamentCatchedFishEvent>(
                                        Array.FindAll<UPEvent>(events,
                                        delegate(UPEvent x) {
                                            return x.Type == UPEvent.EventType.GlobalTournamentCatchedFishResult;
                                        }),
                                        delegate(UPEvent x) {
                                            return (UPGlobalTournamentCatchedFishEvent)x;
                                        })[0]
                                    );
                                answerReceived = true;
                            }
                        } else {
                            LOG.Info("SIMCatchGlobalTournamentFishRoutine empty result received");
                            m_error = new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.UnknownError);
                            answerReceived = true;
                        }
                    }
                },
                delegate(ServerAPIManager.ErrorCode error) {
                    LOG.WarnFormat("SIMCatchGlobalTournamentFishRoutine failed, error == {0}", error);
                    // The server error code is wrapped straight into the routine's error type,
                    // whose Code IsSessionExpired and IsLostConnection later inspect.
                    m_error = new USCatchGlobalTournamentFishError(error);
                    answerReceived = true;
                });
            while(!answerReceived) {
                // Waits one frame per iteration while polling the flag set by the callbacks.
                yield return null;
            }
            // XOR is true only when exactly one of result and error was stored.
            IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler) {
            CheckHandlers(resultHandler, typeof(System.Action<USCatchGlobalTournamentFishResult>));
            CheckHandlers(errorHandler, typeof(System.Action<USCatchGlobalTournamentFishError>));

            // There are three cases. If only the result is set, it goes to the result handler. If
            // neither is set, for example when this is called before Run ends, a fresh
            // UnknownError is sent. Otherwise the stored m_error is forwarded.
            if(m_result != null && m_error == null) {
                LOG.Info("Catch success");
                ((System.Action<USCatchGlobalTournamentFishResult>)resultHandler).Invoke(m_result);
            } else if(m_result == null && m_error == null) {
                LOG.Error("Result and error objects are null");
                ((System.Action<USCatchGlobalTournamentFishError>)errorHandler).Invoke(new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.UnknownError));
            } else {
                LOG.Warn("Catch failed: " + m_error.Code);
                ((System.Action<USCatchGlobalTournamentFishError>)errorHandler).Invoke(m_error);
            }
        }

        /// <summary>
        /// Reports LostConnection through the error handler without looking at the stored outcome.
        /// </summary>
        public override void HandleLostConnectionError(object errorHandler) {
            CheckHandlers(errorHandler, typeof(System.Action<USCatchGlobalTournamentFishError>));
            LOG.Info("HandleLostConnectionError");
            ((System.Action<USCatchGlobalTournamentFishError>)errorHandler).Invoke(new USCatchGlobalTournamentFishError(USCatchGlobalTournamentFishError.ErrorCode.LostConnection));
        }

        public override bool IsRunning() {
            // Returns true before Run starts as well as while it waits, because neither field is
            // set until a callback fires.
            return m_result == null && m_error == null;
        }

        public override bool IsSessionExpired() {
            return m_error != null && m_error.Code == USCatchGlobalTournamentFishError.ErrorCode.SessionExpired;
        }

        public override bool IsLostConnection() {
            return m_error != null && m_error.Code == USCatchGlobalTournamentFishError.ErrorCode.LostConnection;
        }

        #region Private and protected

        private static ILog LOG = LogManager.GetLogger(typeof(SIMCatchGlobalTournamentFishRoutine));

        private string m_sessionId;
        private string m_uniqueFishNumber;

        /// <summary>
        /// This outcome pair is written by Run's callbacks and read by HandleResult and the three
        /// Is checks.
        /// </summary>
        private USCatchGlobalTournamentFishResult m_result;
        private USCatchGlobalTournamentFishError m_error;

        #endregion
    }
}
