/*
 * Fetches profiles for a set of user IDs from the server API manager and turns the JSON reply into
 * either a result that holds the parsed profiles or a typed error. Run clears Result and Error,
 * then sends the request with two callbacks. The callbacks record the outcome in those properties
 * and raise a local flag, and Run yields once per frame until the flag is set. HandleResult passes
 * the outcome to handlers supplied by the caller. IsRunning, IsSessionExpired and IsLostConnection
 * read the same two properties, so their answers only mean something once Run has finished.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;
using log4net;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServicesInteraction
{
	/// <summary>
	/// SI use case "Get profiles"
	/// </summary>
	public class SIMGetUserProfilesRoutine : ISIMRoutine
	{
		private static ILog LOG = LogManager.GetLogger(typeof (SIMGetUserProfilesRoutine));
		//===============================================
		// Public properties
		//===============================================
		public USGetProfilesResult Result { get; private set; }
		public USGetProfilesError Error { get; private set; }
		
		//===============================================
		// Public static properties
		//===============================================
		public static string UserIDsArgName
		{
			get { return "userIDs";}
		}

		//===============================================
		// Private fields
		//===============================================
		private string[] m_userIDs;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public SIMGetUserProfilesRoutine(Hashtable arguments)
		{
			// CheckArgument runs before the cast, so the entry under UserIDsArgName is checked
			// against string[] first.
			CheckArgument (arguments, UserIDsArgName, typeof(string[]));	
			m_userIDs = (string[])arguments [UserIDsArgName];
		}
				
		/// <summary>
		/// Implementation of the abstract method that executes walk throught the flow
		/// </summary>
		public override IEnumerator Run()
		{
			LOG.Info("SIMGetUserProfilesRoutine");
			
			// Clearing both properties makes IsRunning report true for the whole wait, including
			// when the same instance is run again.
			Result = null;
			Error = null;
			
			// Both lambdas capture this local, and the loop below polls it every frame.
			bool answerReceived = false;
			GameObjectGameSingleton<ServerAPIManager>.GetInstance().GetUserProfiles (
									m_userIDs,
									// result processing
				(string result) =>	{
										LOG.DebugFormat("SIMGetUserProfilesRoutine completed, result == {0}", result);

										if (result != null) {
											// parsing
											JObject jsonResult = JObject.Parse (result);											
											// The version check runs on the parsed JObject before
											// deserialization, so an unsupported version is
											// reported as UnsupportedVersions rather than
											// ParsingError.
											if (!ProfileDeserializer.GetInstance().IsProfilesArrayVersionSupported(jsonResult)) {
												LOG.Warn ("GetUserProfiles requested profiles are not supported");												
												
												Error = new USGetProfilesError(USGetProfilesError.ErrorCode.UnsupportedVersions);
												answerReceived = true;
											} else {
												UPUsersArray parsedResult = null;
												// Any exception thrown by deserialization becomes
												// ParsingError, and the raw JSON is logged at error
												// level.
												try {
													parsedResult = ProfileDeserializer.GetInstance().DeserializeProfilesArrayFromObject (jsonResult);
												} catch (Exception e) {
													LOG.Warn ("GetUserProfiles has failed, exception: " + e);
													LOG.Error ("Can not parse user profiles (GetUserProfiles) from the json, json: " + result);

													Error = new USGetProfilesError (USGetProfilesError.ErrorCode.ParsingError);
													answerReceived = true;
												}
												
												// Testing Error stops a failed parse from also
												// setting Result: after an exception, Error is set
												// and parsedResult stays null, so this block is
												// skipped.
												if (parsedResult != null && Error == null) {
												    LOG.DebugFormat("GetUserProfiles RequestSucceded, parsed {0} profiles", parsedResult.UserProfiles.Length);

													Result = new USGetProfilesResult(parsedResult.UserProfiles);												
													answerReceived = true;
												}
											}
										} else {
											LOG.Info ("SIMGetUserProfilesRoutine empty result received");

											// A null reply has nothing to parse and is reported as
											// UnknownError.
											Error = new USGetProfilesError(USGetProfilesError.ErrorCode.UnknownError);

											answerReceived = true;
										}
				},// end result processing
									// error processing
				(ServerAPIManager.ErrorCode error) => {										
													LOG.WarnFormat ("SIMGetUserProfilesRoutine failed, error == {0}", error);
											
													// The ServerAPIManager code is wrapped here, and
													// IsSessionExpired and IsLostConnection later read
													// it through Error.Code.
													Error = new USGetProfilesError (error);

													answerReceived = true;
			});// end error processing
			
			// wait for request finished
			while (!answerReceived) 
			{ 
				// Yielding null resumes the coroutine on the next frame.
				yield return null; 
			}
			// consistency assert
			IxleNor.Debug.Assert( ((Result==null) ^ (Error==null)), "Result and error is set/unset together");
		}
		
		/// <summary>
		/// Handles the result.
		/// </summary>
		public override void HandleResult (object resultHandler, object errorHandler)
		{
			// Both handlers arrive as object, so they are checked against their expected Action
			// types before the casts below.
			CheckHandlers(resultHandler, typeof(System.Action<USGetProfilesResult>));
			CheckHandlers(errorHandler, typeof(System.Action<USGetProfilesError>));
					
			// since both objects cannot be null as restriction we should receive at least one not null
			if ( (Result != null) && (Error == null) )
			{
				LOG.Info("Request success");
				((System.Action<USGetProfilesResult>)resultHandler) (Result);
			}
			else if ( (Result == null) && (Error == null) )
			{
				// This branch runs when HandleResult is called before Run has set either property,
				// and the caller still receives an UnknownError.
				LOG.Error("Result and error objects are null");
				((System.Action<USGetProfilesError>)errorHandler) ( new USGetProfilesError(USGetProfilesError.ErrorCode.UnknownError));
			}
			else
			{
				LOG.Warn("Request failed: " + Error.Code);
				((System.Action<USGetProfilesError>)errorHandler) (Error);
			}
		}
		
		/// <summary>
		/// Handles lost connection error situation
		/// </summary>
		public override void HandleLostConnectionError(object errorHandler)
		{
			CheckHandlers(errorHandler, typeof(System.Action<USGetProfilesError>));

			LOG.Info("HandleLostConnectionError");

			((System.Action<USGetProfilesError>)errorHandler) (new USGetProfilesError(USGetProfilesError.ErrorCode.LostConnection));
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
			// Returns false while no error is recorded, including during the run and after
			// success.
			return ((Error != null) && (Error.Code == USGetProfilesError.ErrorCode.SessionExpired));
		}
		
		/// <summary>
		/// Is the error LostConnection?
		/// </summary>
		public override bool IsLostConnection()
		{
			return ((Error != null) && (Error.Code == USGetProfilesError.ErrorCode.LostConnection));
		}		
	}
}
