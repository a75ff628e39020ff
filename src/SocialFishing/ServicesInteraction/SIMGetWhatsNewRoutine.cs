using System;
using System.Collections;
using UnityEngine;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.ServicesInteraction
{
	/// <summary>
	/// SI use case "Get what's new"
	/// </summary>
	public class SIMGetWhatsNewRoutine : ISIMRoutine
	{
		private static ILog LOG = LogManager.GetLogger(typeof (SIMGetWhatsNewRoutine));

		//===============================================
		// Private fields
		//===============================================
		private USGetWhatsNewResult m_result;
		private USGetWhatsNewError m_error;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public SIMGetWhatsNewRoutine(Hashtable arguments)
		{
		}
		
		/// <summary>
		/// Implementation of the abstract method that executes walk throught the flow
		/// </summary>
		public override IEnumerator Run()
		{
			LOG.Info("SIMGetWhatsNewRoutine");
			
			// Both fields are cleared so IsRunning is true again while a rerun is waiting.
			m_result = null;
			m_error = null;
			
			bool answerReceived = false;
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetWhatsNew (
													// result processing
				(string result) => {
											LOG.InfoFormat("SIMGetWhatsNewRoutine completed, result == {0}", result);											

											if (result != null) {
												// parse events
												UPEvent[] events= UPEvent.DeserializeFromJSON (result);
												if (events == null) {
													LOG.Warn("SIMGetWhatsNewRoutine parsing failed");

													m_error = new USGetWhatsNewError(USGetWhatsNewError.ErrorCode.ParsingError);
													answerReceived = true;
												}
												else if (events.Length != 1) {
													LOG.Error("GetWhatsNew unexpectedly returned not a single event: " + events.Length);
													m_error = new USGetWhatsNewError(USGetWhatsNewError.ErrorCode.ParsingError);
													answerReceived = true;
												} else {
													LOG.InfoFormat("SIMGetWhatsNewRoutine RequestSucceded, parsed {0} events", events.Length);
													// Only events of type WhatsNewEvent are kept and
													// cast, so a single event of another type gives a
													// result with an empty array.
													m_result = new USGetWhatsNewResult(
															Array.ConvertAll (
															Array.FindAll<UPEvent>(events, x => x.Type == UPEvent.EventType.WhatsNewEvent), x => (UPWhatsNewEvent)x)
														);											
													answerReceived = true;
												}
												
											} else {												
												LOG.Info("SIMGetWhatsNewRoutine empty result received");
												m_error = new USGetWhatsNewError(USGetWhatsNewError.ErrorCode.UnknownError);
												answerReceived = true;
											}					
				},// end result processing
				// error processing
				(ServerAPIManager.ErrorCode error) => {
														LOG.WarnFormat ("SIMGetWhatsNewRoutine failed, error == {0}", error);
											
														// The server error code is kept, so expired session
														// and lost connection are reported through the query
														// methods below.
														m_error = new USGetWhatsNewError (error);

														answerReceived = true;
			});// end error processing
			
			// wait for request finished
			while (!answerReceived) 
			{ 
				// Polls once per frame; every branch above sets the flag.
				yield return null; 
			}
			
			// consistency assert
			IxleNor.Debug.Assert( ((m_result==null) ^ (m_error==null)), "Result and error is set/unset together");
		}
		
		/// <summary>
		/// Handles the result.
		/// </summary>
		public override void HandleResult (object resultHandler, object errorHandler)
		{
			CheckHandlers(resultHandler, typeof(System.Action<USGetWhatsNewResult>));
			CheckHandlers(errorHandler, typeof(System.Action<USGetWhatsNewError>));
			
			// since both objects cannot be null as restriction we should receive at least one not null
			if ( (m_result != null) && (m_error == null) )
			{
				LOG.Info("Request success");
				((System.Action<USGetWhatsNewResult>)resultHandler) (m_result);
			}
			else if ( (m_result == null) && (m_error == null) )
			{
				LOG.Error("Result and error objects are null");
				((System.Action<USGetWhatsNewError>)errorHandler) (new USGetWhatsNewError(USGetWhatsNewError.ErrorCode.UnknownError));
			}
			else
			{
				LOG.Warn("Request failed: " + m_error.Code);
				((System.Action<USGetWhatsNewError>)errorHandler) (m_error);
			}
		}
		
		/// <summary>
		/// Handles lost connection error situation
		/// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			CheckHandlers(errorHandler, typeof(System.Action<USGetWhatsNewError>));


			LOG.Info("HandleLostConnectionError");

			((System.Action<USGetWhatsNewError>)errorHandler) (new USGetWhatsNewError(USGetWhatsNewError.ErrorCode.LostConnection));
		}
		
		/// <summary>
		/// Are the some results achived?
		/// </summary>
		public override bool IsRunning()
		{
			return ((m_result == null) && (m_error == null));
		}
		
		/// <summary>
		/// Is the error SessionExpired?
		/// </summary>
		public override bool IsSessionExpired()
		{
			// This error type can report an expired session; the server-version routine never
			// does.
			return ((m_error != null) && (m_error.Code == USGetWhatsNewError.ErrorCode.SessionExpired));
		}
		
		/// <summary>
		/// Is the error LostConnection?
		/// </summary>
		public override bool IsLostConnection()
		{
			return ((m_error != null) && (m_error.Code == USGetWhatsNewError.ErrorCode.LostConnection));
		}		
	}
}
