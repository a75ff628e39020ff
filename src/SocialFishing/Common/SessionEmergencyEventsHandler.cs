/*
 * Reacts to session and network failures reported by the session and profile managers. Each
 * lost-connection event advances a state machine from OK to PendingRequest. It moves to Offline
 * once failures have lasted beyond the panic period, then to Logouted after the panic and
 * auto-logout periods together; a successful connection resets it to OK. Unless logged out, every
 * lost-connection event schedules a retry of the network request after the repeat interval.
 * Expired sessions and profile conflicts show alerts that quit the app, and Die undoes the
 * constructor's subscriptions.
 */
using System;
using log4net;
using UnityEngine;

using SocialFishing.UserSession;

namespace SocialFishing.Common
{
	public class SessionEmergencyEventsHandler : IEmergencyHandler
	{
		public enum SessionState
		{
			OK = 0,
			PendingRequest = 1,
			Offline = 2,
			Logouted = 3, 
		};
		
		/// <summary>
		/// Set to the current time on the first failure after OK.
		/// </summary>
		private DateTime m_firstRequestFailTime = DateTime.MaxValue;
		private long m_lostConnectionPanicPeriod = 120000; //ms, must be reanimation success after this period or panic screen will shown
		private long m_lostConnectionAutoLogoutPeriod = 480000; //ms, must be reanimation success after this period or force logouted
		private long m_networkRequestRepeatTime = 5000; //ms
		private SessionState m_sessionState = SessionState.OK;
		private MessagesGUIContainer m_messagesContainer;
		/// <summary>
		/// ID of the pending retry routine, or -1 when none is scheduled.
		/// </summary>
		private int m_delayedRoutineID = -1;

		public SessionEmergencyEventsHandler( MessagesGUIContainer messagesContainer )
		{
			m_messagesContainer = messagesContainer;
			UserSessionManager.GetInstance().SessionExpiredEvent += HandleSessionExpiredEvent;
			UserSessionManager.GetInstance().SuccessfulConnectionEvent += HandleSuccessfulConnectionEvent;
			UserSessionManager.GetInstance().LostConnectionEvent += HandleLostConnectionEvent;
			UserProfileManager.GetInstance().ProfileUpdateFailed += HandleProfileUpdateFailed;
			UserSessionManager.GetInstance().LogoutEvent += LogoutEvent;
		}

		private static ILog LOG = LogManager.GetLogger( typeof( SessionEmergencyEventsHandler ) );

		public void Die()
		{
			UserSessionManager.GetInstance().SessionExpiredEvent -= HandleSessionExpiredEvent;
			UserSessionManager.GetInstance().LogoutEvent -= LogoutEvent;
			UserSessionManager.GetInstance().SuccessfulConnectionEvent -= HandleSuccessfulConnectionEvent;
			UserSessionManager.GetInstance().LostConnectionEvent -= HandleLostConnectionEvent;
			UserProfileManager.GetInstance().ProfileUpdateFailed -= HandleProfileUpdateFailed;
			if (m_delayedRoutineID != -1)
			{
				LOG.Info( "CancelDelayedNetworkRequestRepeat" );
				DelayedRoutineManager.GetInstance().CancelAndRemoveDelayedRoutine( m_delayedRoutineID );
				m_delayedRoutineID = -1;
				// Replaces the cancelled retry with one at zero delay, so the pending request is
				// still repeated after this handler detaches.
				DelayedRoutineManager.GetInstance().RunDelayed( () =>
					{
						UserSessionManager.GetInstance().RepeatNetworkRequest();
					}, 0 );
			}
		}

		private void LogoutEvent()
		{
			LOG.Info( "LogoutEvent" );
			if (m_delayedRoutineID != -1)
			{
				// Unlike Die, no replacement retry is scheduled here.
				LOG.Info( "CancelDelayedNetworkRequestRepeat at logout" );
				DelayedRoutineManager.GetInstance().CancelAndRemoveDelayedRoutine( m_delayedRoutineID );
				m_delayedRoutineID = -1;
			}
		}

		private void HandleProfileUpdateFailed( USUpdateProfileError error )
		{
			// Other error codes are ignored.
			switch (error.Code)
			{
				case USUpdateProfileError.ErrorCode.ProfileUpdatedOnAnotheDevice:
					m_messagesContainer.ShowAlert( Localization.Translate( "IDS_AUTO_LOGOUT" ), QuitApplication );
					break;
				case USUpdateProfileError.ErrorCode.UnknownError:
					m_messagesContainer.ShowAlert( Localization.Translate( "IDS_UNKNOWN_ERROR" ), QuitApplication );
					break;
			}
		}

		private void HandleSessionExpiredEvent()
		{
			LOG.Error( "HandleSessionExpiredEvent" );
			m_messagesContainer.ShowAlert( Localization.Translate( "IDS_SESSION_EXPIRED" ), new string[] { Localization.Translate( "IDS_QUIT" ) },
				( int i ) =>
				{
					QuitApplication();
				} );
		}

		private void HandleSuccessfulConnectionEvent()
		{
			LOG.Debug( "HandleSuccessfulConnectionEvent" );
			// Only the state is reset; m_firstRequestFailTime is overwritten on the next failure
			// from OK.
			m_sessionState = SessionState.OK;
		}

		private void HandleLostConnectionEvent()
		{
			switch (m_sessionState)
			{
				case SessionState.OK:
				{
					m_sessionState = SessionState.PendingRequest;
					LOG.Info( "HandleLostConnectionEvent, state changed to: " + m_sessionState );
					m_firstRequestFailTime = DateTime.Now;
					break;
				}
				case SessionState.PendingRequest:
				{
					DateTime curTime = DateTime.Now;
					// Elapsed ticks divided by ticks per millisecond gives whole milliseconds, so
					// 125 s after the first failure is 125000 > 120000 and the state goes Offline.
					if ((curTime.Ticks - m_firstRequestFailTime.Ticks) / TimeSpan.TicksPerMillisecond > m_lostConnectionPanicPeriod)
					{
						m_sessionState = SessionState.Offline;
						LOG.Info( "HandleLostConnectionEvent, state changed to: " + m_sessionState );
						// Whether the throbber was up is captured so the first callback can
						// restore it when the lost-connection screen is dismissed; the second
						// callback quits.
						bool showThrobber = m_messagesContainer.IsThrobberShown();
						if (showThrobber)
						{
							m_messagesContainer.HideThrobber();
						}
						m_messagesContainer.ShowLostConnectionScreenPlayOffline(
							() =>
							{
								if (showThrobber)
								{
									m_messagesContainer.ShowThrobber();
								}
							} ,
							QuitApplication );
					}
					break;
				}
				case SessionState.Offline:
				{
					// Measured from the first failure, not from entering Offline: the total must
					// exceed 600000 ms, which is ten minutes.
					if ((DateTime.Now.Ticks - m_firstRequestFailTime.Ticks) / TimeSpan.TicksPerMillisecond > m_lostConnectionPanicPeriod + m_lostConnectionAutoLogoutPeriod)
					{
						m_sessionState = SessionState.Logouted;
						LOG.Error( "HandleLostConnectionEvent, state changed to: " + m_sessionState );
						bool showThrobber = m_messagesContainer.IsThrobberShown();
						if (showThrobber)
						{
							m_messagesContainer.HideThrobber();
						}
						m_messagesContainer.ShowEmergencyLogoutScreen(
							() =>
							{
								if (showThrobber)
								{
									m_messagesContainer.ShowThrobber();
								}
								UserSessionManager.GetInstance().EmergencyLogout( new SceneLoader.LoginSceneParams() );
							} );
					}
					break;
				}
			}

			// While not logged out, each failure schedules another retry after 5000 ms, and those
			// retries raise further failure events that advance the states; in Logouted no case
			// matches and no retry is scheduled.
			if (m_sessionState != SessionState.Logouted)
			{
				m_delayedRoutineID = DelayedRoutineManager.GetInstance().RunDelayed( () =>
					{
						// Cleared before repeating so Die and LogoutEvent do not cancel a routine
						// that has already run.
						m_delayedRoutineID = -1;
						UserSessionManager.GetInstance().RepeatNetworkRequest();
					}, m_networkRequestRepeatTime );
			}
		}

		private void LoadLoginLevel()
		{
			LOG.Debug( "LoadLoginLevel" );
			FacebookManager.GetInstance().CancelFBRoutines();
			SceneLoader.LoadLoginLevel( new SceneLoader.LoginSceneParams() );
		}

		private void QuitApplication()
		{
			LOG.Debug( "QuitApplication" );
			m_messagesContainer.ShowThrobber();
			AndroidNativeApp.Shared().QuitApplication();
		}
	};
}
