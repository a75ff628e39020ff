/*
 * Answers whether a single user ID exists by running the profile-fetch routine for that one ID and
 * checking whether any profile came back. The constructor gets a surrogate MonoBehaviour, and Run
 * uses it to start the nested routine as a coroutine and wait for it to finish. Run then sets
 * either Result or Error, and HandleResult and the state queries read these two properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.ServicesInteraction
{
	/// <summary>
	/// SI use case "Is user exist"
	/// </summary>
	public class SIMIsUserExistRoutine : ISIMRoutine
	{
		private static ILog LOG = LogManager.GetLogger(typeof (SIMIsUserExistRoutine));
		//===============================================
		// Public properties
		//===============================================
		public USIsUserExistResult Result { get; private set; }
		public USIsUserExistError Error { get; private set; }

		//===============================================
		// Public static properties
		//===============================================
		public static string UserIdArgName
		{
			get { return "userId";}
		}

		//===============================================
		// Private fields
		//===============================================
		private string m_userId;
		private SurrogateMonobehaviour m_surrogateMonobehaviour;

		/// <summary>
		/// Constructor
		/// </summary>
		public SIMIsUserExistRoutine(Hashtable arguments)
		{
			CheckArgument (arguments, UserIdArgName, typeof(string));	
			// string.Copy stores a separate string instance instead of the table's reference.
			m_userId = string.Copy ((string)arguments [UserIdArgName]);

			// This is fetched once at construction because Run needs a MonoBehaviour to start the
			// nested coroutine.
			m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
		}

		/// <summary>
		/// Implementation of the abstract method that executes walk throught the flow
		/// </summary>
		public override IEnumerator Run()
		{
			LOG.Info("SIMIsUserExistRoutine");
			
			Result = null;
			Error = null;

			// GetUserProfiles request
			LOG.Info("GetUserProfiles");
			Hashtable arguments = new Hashtable();
			// The nested routine's constructor expects a string[] under its own argument name, so
			// the single ID is wrapped in a one-element array.
			arguments.Add(SIMGetUserProfilesRoutine.UserIDsArgName, new string[]{m_userId});
			SIMGetUserProfilesRoutine getUserProfilesRoutine = new SIMGetUserProfilesRoutine(arguments);
			// Yielding the Coroutine returned by StartCoroutine suspends this routine until the
			// nested Run completes.
			yield return m_surrogateMonobehaviour.StartCoroutine(getUserProfilesRoutine.Run());
			// A null Result from the nested routine means it did not succeed, and that case
			// becomes this routine's Error.
			if (getUserProfilesRoutine.Result == null)
			{
				OnGetUserProfilesFailed(getUserProfilesRoutine.Error);
				yield break;
			}
			// Existence means at least one profile: for the ID "u1", an empty Profiles array gives
			// false and a single entry gives true.
			Result = new USIsUserExistResult(getUserProfilesRoutine.Result.Profiles.Length>0);
			
			// consistency assert
			IxleNor.Debug.Assert( ((Result==null) ^ (Error==null)), "Result and error is set/unset together");
		}
		
		/// <summary>
		/// Handles the result.
		/// </summary>
		public override void HandleResult (object resultHandler, object errorHandler)
		{
			CheckHandlers(resultHandler, typeof(System.Action<USIsUserExistResult>));
			CheckHandlers(errorHandler, typeof(System.Action<USIsUserExistError>));
					
			// since both objects cannot be null as restriction we should receive at least one not null
			if ( (Result != null) && (Error == null) )
			{
				LOG.Info("Request success: "+Result.IsUserExist);
				((System.Action<USIsUserExistResult>)resultHandler) (Result);
			}
			else if ( (Result == null) && (Error == null) )
			{
				// This branch is reached only if HandleResult runs before Run has set either
				// property.
				LOG.Error("Result and error objects are null");
				((System.Action<USIsUserExistError>)errorHandler) ( new USIsUserExistError(USBaseSessionalRequestError.ErrorCode.UnknownError));
			}
			else
			{
				LOG.Warn("Request failed: " + Error.Code);
				((System.Action<USIsUserExistError>)errorHandler) (Error);
			}
		}
		
		/// <summary>
		/// Handles lost connection error situation
		/// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			CheckHandlers(errorHandler, typeof(System.Action<USIsUserExistError>));

			LOG.Info("HandleLostConnectionError");

			((System.Action<USIsUserExistError>)errorHandler) (new USIsUserExistError(USBaseSessionalRequestError.ErrorCode.LostConnection));
		}
		
		/// <summary>
		/// Are the some results achived?
		/// </summary>
		public override bool IsRunning()
		{
			return ((Result == null) && (Error == null));
		}
		
		/// <summary>
		/// Is the error SessionExpired?
		/// </summary>
		public override bool IsSessionExpired()
		{
			return ((Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired));
		}
		
		/// <summary>
		/// Is the error LostConnection?
		/// </summary>
		public override bool IsLostConnection()
		{
			return ((Error != null) && (Error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection));
		}		
		
		private void OnGetUserProfilesFailed(USGetProfilesError error)
		{
			LOG.Info("OnGetUserProfilesFailed");
			
			// A null error still has to produce an Error, so it is mapped to UnknownError. Without
			// this, IsRunning would stay true forever.
			if (error == null)
			{
				LOG.Error ("OnGetUserProfilesFailed is unexpectedly null");
				Error = new USIsUserExistError(USBaseSessionalRequestError.ErrorCode.UnknownError);
			}
			else
			{
				// The profiles error object is passed whole to the USIsUserExistError constructor
				// rather than being reduced to a fixed code.
				Error = new USIsUserExistError(error);
			}
		}
	}
}
