/*
 * Requests a batch of random user profile ids. The constructor reads a maximum count, a level
 * range and a profile string from the argument table, and Run passes them to GetRandomProfiles.
 * The response must parse to exactly one UPTournamentEvent, whose UserProfileIDs become the
 * result; any other parse outcome is a ParsingError. A null body is UnknownError, and a transport
 * failure wraps the server code. Result and Error are public, so callers can read them once
 * IsRunning turns false as well as receive them through HandleResult.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction {
	public class SIMGetRandomUserIDsRoutine : ISIMRoutine {
		public SIMGetRandomUserIDsRoutine(Hashtable arguments) {
			// Each entry is checked against its expected type before the casts below.
			CheckArgument(arguments, MaxCountArgName, typeof(int));
			CheckArgument(arguments, FromLevelArgName, typeof(int));
			CheckArgument(arguments, ToLevelArgName, typeof(int));
			CheckArgument(arguments, ProfileArgName, typeof(string));
			
			m_maxCount = (int)arguments[MaxCountArgName];
			m_fromLevel = (int)arguments[FromLevelArgName];
			m_toLevel = (int)arguments[ToLevelArgName];
			m_profile = (string)arguments[ProfileArgName];
		}
		
		public USGetRandomUserIDsResult Result { get; private set; }
		public USGetRandomUserIDsError Error { get; private set; }
		
		public static string MaxCountArgName { get { return "maxCount"; } }
		public static string FromLevelArgName { get { return "fromLevel"; } }
		public static string ToLevelArgName { get { return "toLevel"; } }
		public static string ProfileArgName { get { return "profile"; } }
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMGetRandomUserIDsRoutine");
			
			// Both outcomes are reset so that IsRunning reports true until a callback answers.
			Result = null;
			Error = null;
			bool answerReceived = false;
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetRandomProfiles(m_maxCount, m_fromLevel, m_toLevel, m_profile,
				delegate(string result) {
					LOG.DebugFormat("SIMGetRandomUserIDsRoutine completed, result == {0}", result);
					if (null != result) {
						UPEvent[] events = UPEvent.DeserializeFromJSON(result);
						// The checks are ordered so a null array short-circuits before Length is
						// read, and a wrong count fails before events[0] is indexed. For example,
						// an empty array fails on Length != 1 without touching index 0.
						if ((null == events) || (events.Length != 1) || (!(events[0] is UPTournamentEvent))) {
							LOG.Warn("SIMGetRandomUserIDsRoutine parsing failed");
							Error = new USGetRandomUserIDsError(USBaseSessionalRequestError.ErrorCode.ParsingError);
							answerReceived = true;	
						} else {
							LOG.InfoFormat("SIMGetRandomUserIDsRoutine RequestSucceded, parsed {0} events", events.Length);
							// The ids come from the single event as returned; m_maxCount is not
							// compared here against how many ids arrived.
							Result = new USGetRandomUserIDsResult(((UPTournamentEvent)events[0]).UserProfileIDs);
							answerReceived = true;
						}
					} else {
						// A null body is mapped to UnknownError, separate from the ParsingError
						// used for bodies that fail to parse.
						LOG.Info("SIMGetRandomUserIDsRoutine empty result received");
						Error = new USGetRandomUserIDsError(USBaseSessionalRequestError.ErrorCode.UnknownError);
						answerReceived = true;
					}
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMGetRandomUserIDsRoutine failed, error == {0}", error);
					Error = new USGetRandomUserIDsError(error);
					answerReceived = true;
				}
			);
			
			while (!answerReceived) {
				yield return null;
			}
			
			// The XOR is false if both or neither of Result and Error are set, so it checks that
			// exactly one outcome was recorded.
			IxleNor.Debug.Assert((Result == null) ^ (Error == null), "Result and error is set/unset together");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USGetRandomUserIDsResult>));
			CheckHandlers(errorHandler, typeof(Action<USGetRandomUserIDsError>));
			
			if ((Result != null) && (Error == null)) {
				LOG.Info("Request success");
				((Action<USGetRandomUserIDsResult>)resultHandler).Invoke(Result);
			} else if ((Result == null) && (Error == null)) {
				// Reached only if HandleResult runs before Run completes, because each callback
				// path sets one of the two properties.
				LOG.Error("Result and error objects are null");
				((Action<USGetRandomUserIDsError>)errorHandler).Invoke(new USGetRandomUserIDsError(USBaseSessionalRequestError.ErrorCode.UnknownError));
			} else {
				LOG.Warn("Request failed: " + Error.Code);
				((Action<USGetRandomUserIDsError>)errorHandler).Invoke(Error);
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USGetRandomUserIDsError>));
			
			LOG.Info("HandleLostConnectionError");
			((Action<USGetRandomUserIDsError>)errorHandler).Invoke(new USGetRandomUserIDsError(USBaseSessionalRequestError.ErrorCode.LostConnection));
		}
		
		public override bool IsRunning() {
			return (Result == null) && (Error == null);
		}
		
		/// <summary>
		/// Both failure checks need a non-null Error, so they stay false while running and after
		/// success.
		/// </summary>
		public override bool IsSessionExpired() {
			return (Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired);
		}
		
		public override bool IsLostConnection() {
			return (Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection);
		}

		#endregion

		private int m_maxCount;
		private int m_fromLevel;
		private int m_toLevel;
		private string m_profile;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMGetRandomUserIDsRoutine));
	};
};
