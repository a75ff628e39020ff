/*
 * Wraps the server "create new user" request as a coroutine routine. The constructor takes the
 * user id from an argument table, and Run sends the request, then yields once per step until one
 * of two callbacks fills Result or Error. HandleResult then passes whichever is set to the
 * matching typed handler. The Is* queries read the same two properties, so a caller can poll
 * IsRunning while Run is driven and check the failure kind before calling HandleResult.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction {
	public class SIMCreateNewUserRoutine : ISIMRoutine {
		public SIMCreateNewUserRoutine(Hashtable arguments) {
			// The entry is passed through CheckArgument with its expected type before it is cast
			// and copied below.
			CheckArgument(arguments, UserIdArgName, typeof(string));
			m_userId = String.Copy((string)arguments[UserIdArgName]);
		}
		
		public USCreateNewUserResult Result { get; private set; }
		public USCreateNewUserError Error { get; private set; }
		
		public static string UserIdArgName { get { return "userId"; } }
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMCreateNewUserRoutine");
			
			// Both outcomes are cleared so that a repeated Run starts in the state that IsRunning
			// reports as running.
			Result = null;
			Error = null;
			
			bool answerReceived = false;
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().CreateNewUser(m_userId,
				delegate {
					LOG.InfoFormat("SIMCreateNewUserRoutine completed");
					Result = new USCreateNewUserResult();
					answerReceived = true;
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMCreateNewUserRoutine failed, error == {0}", error);
					Error = new USCreateNewUserError(error);
					answerReceived = true;
				}
			);
			
			// If a callback fires synchronously inside CreateNewUser, the flag is already set and
			// this loop yields nothing.
			while (!answerReceived) {
				yield return null;
			}
			
			IxleNor.Debug.Assert((Result == null) ^ (Error == null), "Result and error is set/unset together");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USCreateNewUserResult>));
			CheckHandlers(errorHandler, typeof(Action<USCreateNewUserError>));
			
			if ((Result != null) && (Error == null)) {
				LOG.Info("Request success");
				((Action<USCreateNewUserResult>)resultHandler).Invoke(Result);
			} else if ((Result == null) && (Error == null)) {
				// Both null means HandleResult was called before Run finished or without Run; this
				// is reported as UnknownError instead of invoking no handler.
				LOG.Error("Result and error objects are null");
				((Action<USCreateNewUserError>)errorHandler).Invoke(new USCreateNewUserError(USBaseSessionalRequestError.ErrorCode.UnknownError));
			} else {
				LOG.Warn("Request failed: " + Error.Code);
				((Action<USCreateNewUserError>)errorHandler).Invoke(Error);
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USCreateNewUserError>));
			
			LOG.Info("HandleLostConnectionError");
			((Action<USCreateNewUserError>)errorHandler).Invoke(new USCreateNewUserError(USBaseSessionalRequestError.ErrorCode.LostConnection));
		}
		
		public override bool IsRunning() {
			return (Result == null) && (Error == null);
		}
		
		/// <summary>
		/// Both failure checks need a non-null Error, so they are false while running and after a
		/// success.
		/// </summary>
		public override bool IsSessionExpired() {
			return (Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired);
		}
		
		public override bool IsLostConnection() {
			return (Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection);
		}

		#endregion

		private string m_userId;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMCreateNewUserRoutine));
	};
};
