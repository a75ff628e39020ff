/*
 * Logs out locally through the Facebook binding, then sends Logout to the server with the stored
 * login event id and waits frame by frame for either callback. A server failure still produces an
 * empty USLogoutResult, so HandleResult calls the result handler on both of its paths. Only
 * IsLostConnection reveals the failure, through the stored error code.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction {
	public class SIMFBLogoutRoutine : ISIMRoutine {
		public SIMFBLogoutRoutine(Hashtable arguments) {
			CheckArgument(arguments, LoginEventIDArgName, typeof(string));
			m_loginEventID = String.Copy((string)arguments[LoginEventIDArgName]);
		}
		
		public static string LoginEventIDArgName { get { return "loginEventID"; } }
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMFBLogoutRoutine");
			
			m_result = null;
			m_errorCode = null;
			bool answerReceived = false;
			// The local logout runs before the server call, so it takes effect even when the
			// server request then fails.
			FBCommonBinding.Shared().logout();
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().Logout(m_loginEventID,
				delegate {
					LOG.InfoFormat("SIMFBLogoutRoutine completed");
					m_result = new USLogoutResult();
					answerReceived = true;
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMFBLogoutRoutine failed", error);
					// Setting m_result on failure too is what ends the wait loop and turns
					// IsRunning false; the error code is kept separately for IsLostConnection.
					m_result = new USLogoutResult();
					m_errorCode = error;
					answerReceived = true;
				}
			);
			
			while (!answerReceived) {
				yield return null;
			}
			
			IxleNor.Debug.Assert(null != m_result, "Result is not set");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USLogoutResult>));
			if (null != m_result) {
				LOG.Info("Request success");
				((Action<USLogoutResult>)resultHandler).Invoke(m_result);
			} else {
				LOG.Error("Result object is null");
				((Action<USLogoutResult>)resultHandler).Invoke(new USLogoutResult());
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USLogoutResult>));
			// The local logout is repeated here, and the handler receives an empty result object
			// rather than an error object.
			FBCommonBinding.Shared().logout();
			
			LOG.Info("HandleLostConnectionError");
			((Action<USLogoutResult>)errorHandler).Invoke(new USLogoutResult());
		}
		
		public override bool IsRunning() {
			return null == m_result;
		}
		
		public override bool IsSessionExpired() {
			return false;
		}
		
		public override bool IsLostConnection() {
			return ((null != m_errorCode) && (m_errorCode == ServerAPIManager.ErrorCode.LostConnection));
		}

		#endregion

		private string m_loginEventID;
		private USLogoutResult m_result;
		/// <summary>
		/// Nullable so that "no error" is distinct from every error code value.
		/// </summary>
		private ServerAPIManager.ErrorCode? m_errorCode;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMFBLogoutRoutine));
	};
};
