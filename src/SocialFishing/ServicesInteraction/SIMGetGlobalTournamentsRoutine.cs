/*
 * Fetches the global tournament list for a player described by age, sex and country ids and a
 * level. Run sends these to GetTournaments, and the success callback parses the JSON string into
 * UPEvent objects. Only a response of exactly one UPGlobalTournamentsListEvent whose Code is OK
 * becomes a result; every other outcome becomes a USGetGlobalTournamentsError. Once any branch
 * sets answerReceived the wait ends, IsRunning turns false, and HandleResult hands the result or
 * error to the matching typed handler.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using SocialFishing.ServerAPI.JSONModel;

namespace SocialFishing.ServicesInteraction {
	public class SIMGetGlobalTournamentsRoutine : ISIMRoutine {
		public SIMGetGlobalTournamentsRoutine(Hashtable arguments) {
			// All four entries are checked against their expected types before any cast. The three
			// ids are stored as string copies and the level as an int.
			CheckArgument(arguments, AgeIdArgName, typeof(string));
			CheckArgument(arguments, SexIdArgName, typeof(string));
			CheckArgument(arguments, CountryIdArgName, typeof(string));
			CheckArgument(arguments, LevelArgName, typeof(int));
			
			m_ageId = String.Copy((string)arguments[AgeIdArgName]);
			m_sexId = String.Copy((string)arguments[SexIdArgName]);
			m_countryId = String.Copy((string)arguments[CountryIdArgName]);
			m_level = (int)arguments[LevelArgName];
		}
		
		public static string AgeIdArgName { get { return "ageId"; } }
		public static string SexIdArgName { get { return "sexId"; } }
		public static string CountryIdArgName { get { return "countryId"; } }
		public static string LevelArgName { get { return "level"; } }
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMGetGlobalTournamentsRoutine");
			
			m_result = null;
			m_error = null;
			bool answerReceived = false;
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetTournaments(m_ageId, m_sexId, m_countryId, m_level,
				delegate(string result) {
					LOG.DebugFormat("SIMGetGlobalTournamentsRoutine completed, result == {0}", result);
					// A null body is treated as an answer with no content and mapped to
					// UnknownError, not ParsingError.
					if (null != result) {
						UPEvent[] events = UPEvent.DeserializeFromJSON(result);
						// A null array from DeserializeFromJSON means the JSON could not be turned
						// into events.
						if (null == events) {
							LOG.Warn("SIMGetGlobalTournamentsRoutine parsing failed");
							m_error = new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.ParsingError);
							answerReceived = true;	
						} else {
							// Example: a body that parses to two events, or to one event of
							// another type, lands here as ParsingError. In the first case the
							// logged length is 2.
							if ((events.Length != 1) || (!(events[0] is UPGlobalTournamentsListEvent))) {
								LOG.Error("GetTournaments unexpectedly returned not a single event or of invalid type: " + events.Length);
								m_error = new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.ParsingError);
								answerReceived = true;
							} else {
								LOG.InfoFormat("SIMGetGlobalTournamentsRoutine RequestSucceded, parsed {0} events", events.Length);
								UPGlobalTournamentsListEvent receivedEvent = events[0] as UPGlobalTournamentsListEvent;
								// A well-formed list whose Code is not OK is reported as
								// UnknownError, so the server's specific code appears only in the
								// log.
								if (receivedEvent.Code == GlobalTournamentCode.OK) {
									m_result = new USGetGlobalTournamentsResult(receivedEvent.TournamentList.ToArray());
								} else {
									LOG.Error("GetTournaments returned error code: " + receivedEvent.Code);
									m_error = new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.UnknownError);
								}
								// Set after both inner branches, so OK and non-OK lists alike end
								// the wait.
								answerReceived = true;
							}
						}
					} else {
						LOG.Info("SIMGetGlobalTournamentsRoutine empty result received");
						m_error = new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.UnknownError);
						answerReceived = true;
					}
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMGetGlobalTournamentsRoutine failed, error == {0}", error);
					// Transport-level failures are wrapped from the ServerAPIManager code; a
					// LostConnection code here is what IsLostConnection later detects.
					m_error = new USGetGlobalTournamentsError(error);
					answerReceived = true;
				}
			);
			
			while (!answerReceived) {
				yield return null;
			}
			
			// The XOR holds only when exactly one of m_result and m_error is set; it is false if
			// both or neither are.
			IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USGetGlobalTournamentsResult>));
			CheckHandlers(errorHandler, typeof(Action<USGetGlobalTournamentsError>));
			
			if ((m_result != null) && (m_error == null)) {
				LOG.Info("Request success");
				((Action<USGetGlobalTournamentsResult>)resultHandler).Invoke(m_result);
			} else if ((m_result == null) && (m_error == null)) {
				// Reached when HandleResult runs before Run has finished, since each callback path
				// in Run sets one of the two fields.
				LOG.Error("Result and error objects are null");
				((Action<USGetGlobalTournamentsError>)errorHandler).Invoke(new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.UnknownError));
			} else {
				LOG.Warn("Request failed: " + m_error.Code);
				((Action<USGetGlobalTournamentsError>)errorHandler).Invoke(m_error);
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USGetGlobalTournamentsError>));
			
			LOG.Info("HandleLostConnectionError");
			((Action<USGetGlobalTournamentsError>)errorHandler).Invoke(new USGetGlobalTournamentsError(USBaseSessionalRequestError.ErrorCode.LostConnection));
		}
		
		public override bool IsRunning() {
			return (m_result == null) && (m_error == null);
		}
		
		/// <summary>
		/// These checks read only m_error, so they are false both while running and after a
		/// success.
		/// </summary>
		public override bool IsSessionExpired() {
			return (m_error != null) && (m_error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired);
		}
		
		public override bool IsLostConnection() {
			return (m_error != null) && (m_error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection);
		}

		#endregion

		private string m_ageId;
		private string m_sexId;
		private string m_countryId;
		private int m_level;
		private USGetGlobalTournamentsResult m_result;
		private USGetGlobalTournamentsError m_error;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMGetGlobalTournamentsRoutine));
	};
};
