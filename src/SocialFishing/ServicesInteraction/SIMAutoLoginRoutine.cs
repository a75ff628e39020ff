/*
 * Restores a saved session at start-up by choosing one login path and handing it to a nested
 * routine. Run first clears the stored outcome. It then does one of four things: drops saved
 * credentials when the app version is new, runs a guest login when the guest flag is set, runs a
 * Facebook login when the Facebook session is valid and a token exists, or records
 * InvalidSavedSession. The nested routines report back through callbacks that fill m_result or
 * m_error. HandleResult later passes whichever one is set to the caller's handler, and IsRunning
 * reads the same two fields so callers can poll it after starting Run.
 */
using System;
using System.Collections;
using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction
{
    public class SIMAutoLoginRoutine : ISIMRoutine
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMAutoLoginRoutine));

        // Result of execution
        private USAutoLoginResult m_result;
        /// <summary>
        /// After Run exactly one of m_result and m_error should be non-null. Both null means Run
        /// has not started or has not finished.
        /// </summary>
        private USAutoLoginError m_error;

        // Variables
        private SurrogateMonobehaviour m_surrogateMonobehaviour;

        public SIMAutoLoginRoutine()
        {
            // The surrogate's StartCoroutine runs the nested login coroutines. Yielding what it
            // returns suspends Run until the nested coroutine ends.
            m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
        }

        // ISIMRoutine implementation
        public override IEnumerator Run()
        {
            LOG.Info("SIMAutoLoginRoutine");
            // Clearing both fields first makes IsRunning report true again if the same routine is
            // run a second time.
            m_result = null;
            m_error = null;

            // reset login credentials in case of new application version
            if (AppVersion.SharedInstance.IsNewAppVersion())
            {
                LOG.Info("User credentials will be reseted due to new app version");
                // On a new app version the Facebook session and the guest flag are both dropped.
                // The error then sends the caller down the no-saved-session path without any
                // network call.
                FBCommonBinding.Shared().logout();
                LocalAccountCredentials.GetInstance().SetGuestFlag(false);
                m_error = new USAutoLoginError(USAutoLoginError.ErrorCode.InvalidSavedSession);
            }
            else if (LocalAccountCredentials.GetInstance().IsGuestFlagSet())
            {
                // The guest flag is checked before Facebook, so a device with both a guest flag
                // and a valid Facebook session logs in as guest.
                yield return m_surrogateMonobehaviour.StartCoroutine(GuestLogin());
            }
            else if (FBCommonBinding.Shared().isSessionValid() && FBRequestsHelper.instance.accessToken != null)
            {
                LOG.Info("User has already authorized in FB for AutoLoginFB");
                yield return m_surrogateMonobehaviour.StartCoroutine(FBLogin());
            }
            else
            {
                m_error = new USAutoLoginError(USAutoLoginError.ErrorCode.InvalidSavedSession);
            }

            // The XOR holds only when exactly one outcome was recorded. Each branch above sets
            // one, either directly or through a nested routine's callbacks.
            IxleNor.Debug.Assert((m_result != null) ^ (m_error != null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler)
        {
            // Handlers arrive typed as object, so each is checked against its expected delegate
            // type before the casts below.
            CheckHandlers(resultHandler, typeof(Action<USAutoLoginResult>));
            CheckHandlers(errorHandler, typeof(Action<USAutoLoginError>));

            if (m_result != null && m_error == null)
            {
                LOG.Info("Request success");
                ((Action<USAutoLoginResult>)resultHandler)(m_result);
            }
            else if (m_result == null && m_error == null)
            {
                // Both null means HandleResult was called before Run finished. The caller still
                // receives an UnknownError.
                LOG.Error("Result and error objects are null");
                ((Action<USAutoLoginError>)errorHandler)(new USAutoLoginError(USAutoLoginError.ErrorCode.UnknownError));
            }
            else
            {
                LOG.Warn("Request failed: " + m_error.Code);
                ((Action<USAutoLoginError>)errorHandler)(m_error);
            }
        }

        public override void HandleLostConnectionError(object errorHandler)
        {
            CheckHandlers(errorHandler, typeof(Action<USAutoLoginError>));
            // A lost connection is passed to the caller as UnknownError.
            LOG.Info("HandleLostConnectionError");
            ((Action<USAutoLoginError>)errorHandler)(new USAutoLoginError(USAutoLoginError.ErrorCode.UnknownError));
        }

        public override bool IsRunning()
        {
            return m_result == null && m_error == null;
        }

        public override bool IsSessionExpired()
        {
            // Session expiry is never reported by this routine.
            return false;
        }

        public override bool IsLostConnection()
        {
            // This routine never reports a lost connection itself. Failures from the nested
            // routines arrive only as m_error.
            return false;
        }

        // Implementation
        private IEnumerator GuestLogin()
        {
            LOG.Info("GuestLogin");
            SIMGuestLoginRoutine guestLoginRoutine = new SIMGuestLoginRoutine();
            // The guest routine runs to completion before its outcome is read. HandleResult then
            // calls back into OnGuestLoginSuccess or OnGuestLoginFailed, which copy the outcome
            // into this routine's fields.
            yield return m_surrogateMonobehaviour.StartCoroutine(guestLoginRoutine.Run());

            Action<USGuestLoginResult> onGuestLoginSuccess = new Action<USGuestLoginResult>(OnGuestLoginSuccess);
            Action<USGuestLoginError> onGuestLoginFailed = new Action<USGuestLoginError>(OnGuestLoginFailed);
            guestLoginRoutine.HandleResult(onGuestLoginSuccess, onGuestLoginFailed);
        }

        private void OnGuestLoginSuccess(USGuestLoginResult result)
        {
            LOG.Info("OnGuestLoginSuccess");
            // The guest outcome is repackaged with LoginType.Guest and no Facebook name. The
            // Facebook path below also passes NameFromFB.
            m_result = new USAutoLoginResult(USBaseLoginResult.LoginType.Guest,
                                           result.UserId,
                                           result.Profile, 
                                           result.InitialProfileVersion, 
                                           result.InitialEvents);
        }

        private void OnGuestLoginFailed(USGuestLoginError error)
        {
            LOG.Info("OnGuestLoginFailed");
            // Wrapping the guest error gives the caller a single error type for every login path.
            m_error = new USAutoLoginError(error);
        }

        private IEnumerator FBLogin()
        {
            LOG.Info("FBLogin");
            SIMFBLoginRoutine fbLoginRoutine = new SIMFBLoginRoutine();
            // This follows the same pattern as GuestLogin: run the Facebook login routine to
            // completion, then read its outcome through callbacks.
            yield return m_surrogateMonobehaviour.StartCoroutine(fbLoginRoutine.Run());

            Action<USFBLoginResult> onFBLoginSuccess = new Action<USFBLoginResult>(OnFBLoginSuccess);
            Action<USFBLoginError> onFBLoginFailed = new Action<USFBLoginError>(OnFBLoginFailed);
            fbLoginRoutine.HandleResult(onFBLoginSuccess, onFBLoginFailed);
        }

        void OnFBLoginSuccess(USFBLoginResult result)
        {
            LOG.Info("OnFBLoginSuccess");
            m_result = new USAutoLoginResult(USBaseLoginResult.LoginType.Facebook,
                                           result.UserId,
                                           result.Profile, 
                                           result.InitialProfileVersion, 
                                           result.InitialEvents,
                                           result.NameFromFB);
        }

        void OnFBLoginFailed(USFBLoginError error)
        {
            LOG.Info("OnFBLoginFailed");
            m_error = new USAutoLoginError(error);
        }
    }
}
