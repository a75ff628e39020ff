/*
 * Fetches the current user's profile from the server through UserSessionManager and reports
 * Success, Failed or LostConnection. Run installs the handlers, subscribes to the lost-connection
 * event, then requests profiles for the one local user id. Whichever of success, failure or lost
 * connection comes first clears every handler and sets AnswerReceived, which ends the wait loop.
 * Success also requires exactly one returned profile whose id matches the local user.
 */
using System.Collections;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;

namespace SocialFishing.StoreKit
{
	public class GetProfileFromServerRoutine : BaseRoutineWithResult<GetProfileFromServerRoutine.GetProfileFromServerStatus>
	{
		public enum GetProfileFromServerStatus
		{
			Unknown,
			Success,
			Failed,
			LostConnection,
		}

		private GetProfileFromServerStatus m_result;
		private UPUser m_resultProfile;

		public GetProfileFromServerRoutine()
		{
			this.m_result = GetProfileFromServerStatus.Unknown;
			this.m_resultProfile = null;
		}

		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(GetProfileFromServerRoutine));

		override public IEnumerator Run()
		{
			LOG.Info("GetProfileFromServerRoutine");
			// The handlers are installed before the request is sent, so a reply always finds them
			// in place.
			this.SetHandlers();

			AnswerReceived = false;
			m_result = GetProfileFromServerStatus.Unknown;

			GameObjectGameSingleton<UserSessionManager>.GetInstance().GetUserProfiles(
				new string[] { GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId },
				(result) => { if (this.m_routineSuccessAction != null) this.m_routineSuccessAction(result); },
				(error) => { if (this.m_routineFailedAction != null) this.m_routineFailedAction(error); });

			while (!AnswerReceived)
			{
				yield return null;
			}
		}

		override public GetProfileFromServerStatus GetResult()
		{
			return this.m_result;
		}

		public UPUser GetResultProfile()
		{
			return this.m_resultProfile;
		}

		private bool AnswerReceived;
		private System.Action<USGetProfilesResult> m_routineSuccessAction;
		private System.Action<USGetProfilesError> m_routineFailedAction;

		private void SetHandlers()
		{
			this.m_routineSuccessAction = this.OnRoutineSuccess;
			this.m_routineFailedAction = this.OnRoutineFailed;

			GameObjectGameSingleton<UserSessionManager>.GetInstance().LostConnectionEvent += this.OnLostConnection;
		}

		private void ClearHandlers()
		{
			this.m_routineSuccessAction = null;
			this.m_routineFailedAction = null;

			GameObjectGameSingleton<UserSessionManager>.GetInstance().LostConnectionEvent -= this.OnLostConnection;
		}

		void OnRoutineSuccess(USGetProfilesResult result)
		{
			LOG.InfoFormat("GetProfileFromServerRoutine success: result profiles count {0}", result.Profiles.Length);
			this.ClearHandlers();
			// For example, an empty array, two profiles, or one profile with another user's id all
			// give Failed.
			if (result.Profiles.Length != 1 ||
				!result.Profiles[0].UserId.Equals(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId))
			{
				LOG.Error("Invalid response: empty or user ids are different.");
				this.m_result = GetProfileFromServerStatus.Failed;
			}
			else
			{
				this.m_result = GetProfileFromServerStatus.Success;
				this.m_resultProfile = result.Profiles[0];
			}
			AnswerReceived = true;
		}

		void OnRoutineFailed(USGetProfilesError error)
		{
			LOG.InfoFormat("GetProfileFromServerRoutine failed: {0}", error.ErrorDescription);
			this.ClearHandlers();
			this.m_result = GetProfileFromServerStatus.Failed;
			AnswerReceived = true;
		}

		/// <summary>
		/// ClearHandlers also removes this method from LostConnectionEvent, so later disconnects no
		/// longer reach this routine.
		/// </summary>
		void OnLostConnection()
		{
			LOG.Info("GetProfileFromServerRoutine lost connection");
			this.ClearHandlers();
			this.m_result = GetProfileFromServerStatus.LostConnection;
			AnswerReceived = true;
		}
	}
}
