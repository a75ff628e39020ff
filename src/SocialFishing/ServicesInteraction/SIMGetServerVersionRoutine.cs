using UnityEngine;
using System.Collections;
using SocialFishing.UserSession;
using log4net;

namespace SocialFishing.ServicesInteraction
{
	/// <summary>
	/// SI use case "Get server's minimal supported client version"
	/// </summary>
	public class SIMGetServerVersionRoutine : ISIMRoutine
	{
		private static ILog LOG = LogManager.GetLogger(typeof (SIMGetServerVersionRoutine));
		//===============================================
		// Internal and private field
		//===============================================
		private USGetServerVersionResult m_result;
		private USGetServerVersionError m_error;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public SIMGetServerVersionRoutine()
		{
			
		}
		
		/// <summary>
		/// Implementation of the abstract method that executes walk throught the flow
		/// </summary>
		public override IEnumerator Run()
		{
			LOG.Info("SIMGetServerVersionRoutine");
			
			// Both fields are cleared first so a rerun of the same routine starts unfinished and
			// IsRunning reports true until a callback fires.
			m_result = null;
			m_error = null;
			
			// Local flag captured by both callbacks; every branch of both lambdas must set it, or
			// the wait loop below never ends.
			bool answerReceived = false;
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetServerVersion (
														// result processing
				(ServerAPI.JSONModel.JVersion result) => {
														LOG.InfoFormat ("SIMGetServerVersionRoutine completed, result == {0}", result);
				
					// parse
					if ( result != null ) 
					{
						m_result = new USGetServerVersionResult(result.minAllowedClientVersion, result.minAllowedProtocolVersion);
						
						answerReceived = true;
					}
					else
					{
						LOG.Info("GetServerVersion empty result received");

						// A null version object is treated as a failure, so the routine never
						// finishes with neither result nor error.
						m_error = new USGetServerVersionError(USBaseRequestError.ErrorCode.UnknownError);

						answerReceived = true;
					}
			},// end result processing
														// error processing
				(ServerAPIManager.ErrorCode error) => {
														LOG.WarnFormat ("SIMGetServerVersionRoutine failed, error == {0}", error);
											
														m_error = new USGetServerVersionError (error);

														answerReceived = true;
			});// end error processing
			
			// wait for request finished
			while (!answerReceived) 
			{ 
				// Polls once per frame until a callback sets the flag; there is no timeout here.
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
			// Both handlers are checked before either is used, even though only one of them is
			// called.
			CheckHandlers(resultHandler, typeof(System.Action<USGetServerVersionResult>));
			CheckHandlers(errorHandler, typeof(System.Action<USGetServerVersionError>));
			
			// since both objects cannot be null as restriction we should receive at least one not null
			if ( (m_result != null) && (m_error == null) )
			{
				LOG.InfoFormat ("Request success: {0}, {1}", m_result.MinAllowedClientVersion, m_result.MinAllowedProtocolVersion);
				((System.Action<USGetServerVersionResult>)resultHandler) (m_result);
			}
			else if ( (m_result == null) && (m_error == null) )
			{
				LOG.Error ("Result and error objects are null");
				((System.Action<USGetServerVersionError>)errorHandler) (new USGetServerVersionError(USGetServerVersionError.ErrorCode.UnknownError));
			}
			else
			{
				// Reached only when an error is set; if both fields were set this branch would
				// still call the error handler.
				LOG.Warn ("Request failed: " + m_error.Code);
				((System.Action<USGetServerVersionError>)errorHandler) (m_error);
			}
		}
		
		/// <summary>
		/// Handles lost connection error situation
		/// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			CheckHandlers(errorHandler, typeof(System.Action<USGetServerVersionError>));

			LOG.Info("HandleLostConnectionError");

			((System.Action<USGetServerVersionError>)errorHandler) (new USGetServerVersionError(USGetServerVersionError.ErrorCode.LostConnection));
		}
		
		/// <summary>
		/// Are the some results achived?
		/// </summary>
		public override bool IsRunning()
		{
			// Running means no outcome yet, so this is also true before Run has started.
			return ((m_result == null) && (m_error == null));
		}
		
		/// <summary>
		/// Is the error SessionExpired?
		/// </summary>
		public override bool IsSessionExpired()
		{
			// This request never reports an expired session, so a caller will not retry it with a
			// new session.
			return false;
		}
		
		/// <summary>
		/// Is the error LostConnection?
		/// </summary>
		public override bool IsLostConnection()
		{
			return ((m_error != null) && (m_error.Code == USGetServerVersionError.ErrorCode.LostConnection));
		}
	}
}
