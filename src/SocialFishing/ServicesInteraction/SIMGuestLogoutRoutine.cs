using System;
using UnityEngine;
using System.Collections;
using SocialFishing.UserSession;
using log4net;

namespace SocialFishing.ServicesInteraction
{
	/// <summary>
	/// SI use case "Guest logout from server"
	/// </summary>
	public class SIMGuestLogoutRoutine : ISIMRoutine
	{
		private static ILog LOG = LogManager.GetLogger(typeof (SIMGuestLogoutRoutine));
		//===============================================
		// Public properties
		//===============================================
		public USLogoutResult Result { get; private set; }

		//===============================================
		// Public static properties
		//===============================================
		public static string LoginEventIDArgName
		{
			get { return "loginEventID";}
		}

		//===============================================
		// Private fields
		//===============================================
		private string m_loginEventID;
		private ServerAPIManager.ErrorCode? m_errorCode;

		/// <summary>
		/// Constructor
		/// </summary>
		public SIMGuestLogoutRoutine(Hashtable arguments)
		{
			CheckArgument (arguments, LoginEventIDArgName, typeof(string));
			// The argument must be a string under "loginEventID"; it is copied so the routine
			// keeps its own value.
			m_loginEventID = string.Copy ((string)arguments [LoginEventIDArgName]);
		}

		/// <summary>
		/// Implementation of the abstract method that executes walk throught the flow
		/// </summary>
		public override IEnumerator Run()
		{
			LOG.Info("SIMGuestLogoutRoutine");

			// Only Result is cleared; an error code from an earlier run stays and may still make
			// IsLostConnection true.
			Result = null;

			bool answerReceived = false;

			// beacon case
			LocalAccountCredentials.GetInstance().SetGuestFlag(false);

			GameObjectGameSingleton<ServerAPIManager>.GetInstance().Logout (m_loginEventID,
											   // result processing
				() => {
					LOG.InfoFormat ("SIMGuestLogoutRoutine completed");

					Result = new USLogoutResult();
					answerReceived = true;

			},// end result processing
			// error processing
				(ServerAPIManager.ErrorCode error) => {
				LOG.WarnFormat ("SIMGuestLogoutRoutine failed");

				//beacon case
				Result = new USLogoutResult();

				// The code is stored only so IsLostConnection can report a dropped connection.
				m_errorCode = error;

				answerReceived = true;
			});// end error processing

			// wait for request finished
			while (!answerReceived)
			{
				yield return null;
			}

			// consistency assert
			IxleNor.Debug.Assert( (Result!=null), "Result is not set");
		}

		/// <summary>
		/// Handles the result.
		/// </summary>
		public override void HandleResult (object resultHandler, object errorHandler)
		{
			CheckHandlers(resultHandler, typeof(System.Action<USLogoutResult>));

			if ( (Result != null) )
			{
				LOG.Info("Request success");
				((System.Action<USLogoutResult>)resultHandler) (Result);
			}
			else
			{
				LOG.Error("Result object is null");
				((System.Action<USLogoutResult>)resultHandler) (new USLogoutResult());
			}
		}

		/// <summary>
		/// Handles lost connection error situation
		/// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			// The error handler must have the result delegate type, because a lost connection is
			// also reported as a successful logout.
			CheckHandlers(errorHandler, typeof(System.Action<USLogoutResult>));

			// beacon case
			LocalAccountCredentials.GetInstance().SetGuestFlag(false);

			LOG.Info("HandleLostConnectionError");

			((System.Action<USLogoutResult>)errorHandler) (new USLogoutResult());
		}

		/// <summary>
		/// Are the some results achived?
		/// </summary>
		public override bool IsRunning()
		{
			// Running only until a result is set; an error never leaves the routine running,
			// because failure also sets a result.
			return (Result == null);
		}

		/// <summary>
		/// Is the error SessionExpired?
		/// </summary>
		public override bool IsSessionExpired()
		{
			return false;
		}

		/// <summary>
		/// Is the error LostConnection?
		/// </summary>
		public override bool IsLostConnection()
		{
			return ((m_errorCode != null) && (m_errorCode == ServerAPIManager.ErrorCode.LostConnection));
		}
	}
}
