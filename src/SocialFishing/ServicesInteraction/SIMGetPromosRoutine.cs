/*
 * Retrieves promotional events. Run calls GetPromos with no parameters, parses the returned JSON
 * into UPEvent objects and keeps only those of type PromoEvent as the result. A null body gives
 * UnknownError, JSON that yields no event array gives ParsingError, and a transport failure gives
 * an error built from the server code. The caller waits on IsRunning and then calls HandleResult,
 * which passes the result or error to the matching handler.
 */
using System;
using System.Collections;
using log4net;
using SocialFishing.ServicesInteraction;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction {
	public class SIMGetPromosRoutine : ISIMRoutine {
		/// <summary>
		/// The argument table is not read; the request takes no parameters.
		/// </summary>
		public SIMGetPromosRoutine(Hashtable arguments) {
		}
		
		#region implemented abstract members of ISIMRoutine

		public override IEnumerator Run() {
			LOG.Info("SIMGetPromosRoutine");
			
			m_result = null;
			m_error = null;
			bool answerReceived = false;
			
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetPromos(
				delegate(string result) {
					LOG.InfoFormat("SIMGetPromosRoutine completed, result == {0}", result);
					if (null != result) {
						UPEvent[] events = UPEvent.DeserializeFromJSON(result);
						if (null == events) {
							LOG.Warn("SIMGetPromosRoutine parsing failed");
							m_error = new USGetPromosError(USBaseSessionalRequestError.ErrorCode.ParsingError);
							answerReceived = true;	
						} else {
							LOG.InfoFormat("SIMGetPromosRoutine RequestSucceded, parsed {0} events", events.Length);
							// Only entries whose Type is PromoEvent reach the cast to
							// UPPromoEvent. Example: three parsed events of which two are promos
							// give a result holding two. Zero promos still count as a success,
							// with an empty array.
							m_result = new USGetPromosResult(Array.ConvertAll(Array.FindAll(events, delegate(UPEvent x) { return x.Type == UPEvent.EventType.PromoEvent; }), delegate(UPEvent x) { return (UPPromoEvent)x; }));
							answerReceived = true;
						}
					} else {
						LOG.Info("SIMGetPromosRoutine empty result received");
						m_error = new USGetPromosError(USBaseSessionalRequestError.ErrorCode.UnknownError);
						answerReceived = true;
					}
				},
				delegate(ServerAPIManager.ErrorCode error) {
					LOG.WarnFormat("SIMGetPromosRoutine failed, error == {0}", error);
					m_error = new USGetPromosError(error);
					answerReceived = true;
				}
			);
			
			while (!answerReceived) {
				yield return null;
			}
			
			// After the wait, exactly one of m_result and m_error must be set.
			IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
		}
		
		public override void HandleResult(object resultHandler, object errorHandler) {
			CheckHandlers(resultHandler, typeof(Action<USGetPromosResult>));
			CheckHandlers(errorHandler, typeof(Action<USGetPromosError>));
			
			if ((m_result != null) && (m_error == null)) {
				LOG.Info("Request success");
				((Action<USGetPromosResult>)resultHandler).Invoke(m_result);
			} else if ((m_result == null) && (m_error == null)) {
				// Both fields null means Run has not completed, which is reported as UnknownError.
				LOG.Error("Result and error objects are null");
				((Action<USGetPromosError>)errorHandler).Invoke(new USGetPromosError(USBaseSessionalRequestError.ErrorCode.UnknownError));
			} else {
				LOG.Warn("Request failed: " + m_error.Code);
				((Action<USGetPromosError>)errorHandler).Invoke(m_error);
			}
		}
		
		public override void HandleLostConnectionError(object errorHandler) {
			CheckHandlers(errorHandler, typeof(Action<USGetPromosError>));
			
			LOG.Info("HandleLostConnectionError");
			((Action<USGetPromosError>)errorHandler).Invoke(new USGetPromosError(USBaseSessionalRequestError.ErrorCode.LostConnection));
		}
		
		public override bool IsRunning() {
			return (m_result == null) && (m_error == null);
		}
		
		/// <summary>
		/// False while running or after success, since both checks need a non-null m_error.
		/// </summary>
		public override bool IsSessionExpired() {
			return (m_error != null) && (m_error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired);
		}
		
		public override bool IsLostConnection() {
			return (m_error != null) && (m_error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection);
		}

		#endregion
		
		private USGetPromosResult m_result;
		private USGetPromosError m_error;
		private static ILog LOG = LogManager.GetLogger(typeof(SIMGetPromosRoutine));
	};
};
