/*
 * Obtains a Facebook access token. It reuses the current session when that is valid and otherwise
 * starts an interactive Facebook login asking for the birthday and location permissions. Run
 * delegates to ReadTokenFromNativePart, which sets either Result or Error, and HandleResult passes
 * that outcome to the caller's typed handler. For a fresh login, success and failure handlers are
 * attached to the scene's FacebookManager events; the first one to fire records the outcome and
 * detaches both. IsRunning and IsLostConnection read the Result and Error properties.
 */
using System;
using System.Collections;
using SocialFishing.UserSession;
using IxleNor;

namespace SocialFishing.ServicesInteraction
{
    public class SIMGetFBTokenRoutine : ISIMRoutine
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMGetFBTokenRoutine));

        // Result
        public USGetFBTokenResult Result { get; private set; }
        public USGetFBTokenError Error { get; private set; }

        private SurrogateMonobehaviour m_surrogateMonobehaviour;

        public SIMGetFBTokenRoutine()
        {
            m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
        }

        // ISIMRoutine implementation
        public override IEnumerator Run()
        {
            LOG.Info("SIMGetFBTokenRoutine");
            Result = null;
            // Resetting both properties keeps IsRunning true for the whole run.
            Error = null;

            yield return m_surrogateMonobehaviour.StartCoroutine(ReadTokenFromNativePart());

            Debug.Assert((Result != null) ^ (Error != null), "Result and error is set/unset together");

            // One extra frame is yielded after the outcome is known, before Run ends.
            yield return null;
        }

        public override void HandleResult(object resultHandler, object errorHandler)
        {
            CheckHandlers(resultHandler, typeof(Action<USGetFBTokenResult>));
            CheckHandlers(errorHandler, typeof(Action<USGetFBTokenError>));

            if (Result != null && Error == null)
            {
                LOG.Info("Request success");
                ((Action<USGetFBTokenResult>)resultHandler)(Result);
            }
            else if (Result == null && Error == null)
            {
                LOG.Error("Result and error objects are null");
                ((Action<USGetFBTokenError>)errorHandler)(new USGetFBTokenError(USGetFBTokenError.ErrorCode.UnknownError));
            }
            else
            {
                LOG.Warn("Request failed: " + Error.Code);
                ((Action<USGetFBTokenError>)errorHandler)(Error);
            }
        }

        public override void HandleLostConnectionError(object errorHandler)
        {
            CheckHandlers(errorHandler, typeof(Action<USGetFBTokenError>));
            // A lost connection here maps to the LostConnection code, which IsLostConnection also
            // recognises.
            LOG.Info("HandleLostConnectionError");
            ((Action<USGetFBTokenError>)errorHandler)(new USGetFBTokenError(USGetFBTokenError.ErrorCode.LostConnection));
        }

        public override bool IsRunning()
        {
            return Result == null && Error == null;
        }

        public override bool IsSessionExpired()
        {
            return false;
        }

        public override bool IsLostConnection()
        {
            // This is true only when a recorded error carries LostConnection. An example is a
            // login failure whose text USGetFBTokenError recognises as a network error.
            return (Error != null) && (Error.Code == USGetFBTokenError.ErrorCode.LostConnection);
        }

        // Implementation
        private IEnumerator ReadTokenFromNativePart()
        {
            LOG.Info("FB authorization will be started");

            if (FBCommonBinding.Shared().isSessionValid())
            {
                LOG.Info("User has already authorized in FB");
                if (FBRequestsHelper.instance.accessToken != null)
                {
                    LOG.Info("User FB token: present");
                }
                else
                {
                    LOG.Error("User FB token: null");
                }
                // Result is created even when the token is null, so in that case the caller sees
                // success with a null Token.
                Result = new USGetFBTokenResult(FBRequestsHelper.instance.accessToken);
                yield return null;
                yield break;
            }

            LOG.Info("FB session is invalid before FBLogin");

            // The lock and the flag make the two event handlers record at most one outcome, even
            // if both fire.
            object answerReceivedLock = new object();
            bool answerReceived = false;

            // The delegates are declared null first so each lambda can capture the others. Both
            // handlers call clearActionPointer, which is assigned before the login request below
            // is sent.
            Action FBLoginSuccessActionPointer = null;
            Action<string> FBLoginFailedActionPointer = null;
            Action clearActionPointer = null;

            FBLoginSuccessActionPointer = delegate 
            {
                LOG.Info("FBLoginSuccessActionPointer");
                lock (answerReceivedLock)
                {
                    LOG.Info("FBLoginSuccessActionPointer inside lock");
                    if (!answerReceived)
                    {
                        // Unsubscribing before recording the outcome means a later event from this
                        // scene manager no longer reaches this routine.
                        clearActionPointer();
                        Result = new USGetFBTokenResult(FBRequestsHelper.instance.accessToken);
                        answerReceived = true;
                    }
                }
            };
            FacebookManager.CurrentSceneManager().loginSucceededEvent += FBLoginSuccessActionPointer;

            FBLoginFailedActionPointer = delegate(string error) 
            {
                LOG.Info("FBLoginFailedActionPointer");
                lock (answerReceivedLock)
                {
                    LOG.Info("FBLoginFailedActionPointer inside lock");
                    if (!answerReceived)
                    {
                        clearActionPointer();
                        // The failure text is classified by USGetFBTokenError. For example, a
                        // message containing "cancelled" becomes UserCancelled.
                        Error = new USGetFBTokenError(error);
                        answerReceived = true;
                    }
                }
            };
            FacebookManager.CurrentSceneManager().loginFailedEvent += FBLoginFailedActionPointer;

            clearActionPointer = delegate 
            {
                LOG.Info("clearActionPointer");
                FacebookManager.CurrentSceneManager().loginSucceededEvent -= FBLoginSuccessActionPointer;
                FacebookManager.CurrentSceneManager().loginFailedEvent -= FBLoginFailedActionPointer;
            };

            FBCommonBinding.Shared().loginWithRequestedPermissions(new string[] { "user_birthday", "user_location" });

            // The routine polls once per frame and keeps waiting until one of the event handlers
            // has recorded an outcome.
            while (!answerReceived)
            {
                yield return null;
            }
        }
    }
}
