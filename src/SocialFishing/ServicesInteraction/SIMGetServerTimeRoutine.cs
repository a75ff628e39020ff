/*
 * Asks the server for its current time. Run calls GetServerTime, whose success callback receives a
 * JTime object, and converts its time string to a DateTime through the shared StringConverter. A
 * string that fails IsValidDateString becomes a ParsingError carrying a message, a null object
 * becomes UnknownError, and a transport failure wraps the server code. Errors here use
 * USBaseRequestError codes rather than the sessional ones, and IsSessionExpired returns false in
 * every state.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using SocialFishing.ServerAPI.JSONModel;

namespace SocialFishing.ServicesInteraction {
	public class SIMGetServerTimeRoutine : ISIMRoutine {
		/// <summary>
		/// Takes no argument table; the request has no parameters.
		/// </summary>
		public SIMGetServerTimeRoutine() {
		}
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMGetServerTimeRoutine");
			
			m_result = null;
			m_error = null;
			bool answerReceived = false;
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetServerTime(
				delegate(JTime result) {
					LOG.InfoFormat("SIMGetServerTimeRoutine completed, result == {0}", result);
					if (null != result) {
						// Validating first means String2DateTime is only called on a string the
						// converter has already accepted.
						if (IxleNor.Common.StringConverter.GetInstance().IsValidDateString(result.time)) {
							DateTime date = IxleNor.Common.StringConverter.GetInstance().String2DateTime(result.time);
							LOG.Info("GetServerTime RequestSucceded: " + date);
							m_result = new USGetServerTimeResult(date);
							answerReceived = true;
						} else {
							string errorMsg = String.Format("GetServerTime time({0}) parsing error", result);
							LOG.Error(errorMsg);
							// This error type takes an extra message, so the rejected value
							// travels with the error as well as going to the log.
							m_error = new USGetServerTimeError(USBaseRequestError.ErrorCode.ParsingError, errorMsg);
							answerReceived = true;
						}
					} else {
						LOG.Info("GetServerTime empty result received");
						m_error = new USGetServerTimeError(USBaseRequestError.ErrorCode.UnknownError);
						answerReceived = true;
					}
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMGetServerTimeRoutine failed, error == {0}", error);
					m_error = new USGetServerTimeError(error);
					answerReceived = true;
				}
			);
			
			while (!answerReceived) {
				yield return null;
			}
			
			// Exactly one of m_result and m_error must be set once the wait loop ends.
			IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USGetServerTimeResult>));
			CheckHandlers(errorHandler, typeof(Action<USGetServerTimeError>));
			
			if ((m_result != null) && (m_error == null)) {
				LOG.Info("Request success: " + m_result.Time);
				((Action<USGetServerTimeResult>)resultHandler).Invoke(m_result);
			} else if ((m_result == null) && (m_error == null)) {
				// Both fields null means the request has not completed, which is reported as
				// UnknownError.
				LOG.Error("Result and error objects are null");
				((Action<USGetServerTimeError>)errorHandler).Invoke(new USGetServerTimeError(USBaseRequestError.ErrorCode.UnknownError));
			} else {
				LOG.Warn("Request failed: " + m_error.Code);
				((Action<USGetServerTimeError>)errorHandler).Invoke(m_error);
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USGetServerTimeError>));
			
			LOG.Info("HandleLostConnectionError");
			((Action<USGetServerTimeError>)errorHandler).Invoke(new USGetServerTimeError(USBaseRequestError.ErrorCode.LostConnection));
		}
		
		public override bool IsRunning() {
			return (m_result == null) && (m_error == null);
		}
		
		/// <summary>
		/// Fixed at false, so lost connection is the only failure kind this routine distinguishes
		/// through these queries.
		/// </summary>
		public override bool IsSessionExpired() {
			return false;
		}
		
		public override bool IsLostConnection() {
			return (m_error != null) && (m_error.Code == USBaseRequestError.ErrorCode.LostConnection);
		}

		#endregion
		
		private USGetServerTimeResult m_result;
		private USGetServerTimeError m_error;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMGetServerTimeRoutine));
	};
};
