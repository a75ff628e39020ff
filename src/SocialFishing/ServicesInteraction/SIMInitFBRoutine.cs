/*
 * Initialises the Facebook binding with the app id read from the _Configs/facebook config. It then
 * waits, one frame at a time, until the binding's completion callback fires. It records no result
 * or error, so HandleResult and HandleLostConnectionError invoke nothing, and IsRunning simply
 * mirrors whether the callback has arrived.
 */
using System.Collections;

namespace SocialFishing.ServicesInteraction
{
    public class SIMInitFBRoutine : ISIMRoutine
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMInitFBRoutine));

        // Variables
        private bool m_answerReceived;

        public override IEnumerator Run()
        {
            LOG.Info("SIMInitFBRoutine");
            // Resetting the flag makes a repeated run wait for a fresh callback.
            m_answerReceived = false;

            IxleNor.ConfigReader configReader = new IxleNor.ConfigReader("_Configs/facebook");

            FBCommonBinding.Shared().init(configReader.GetValue("app_id"), OnInitComplete);

            while (!m_answerReceived)
            {
                yield return null;
            }
        }

        public override void HandleResult(object resultHandler, object errorHandler)
        {
        }

        public override void HandleLostConnectionError(object errorHandler)
        {
        }

        public override bool IsRunning()
        {
            return !m_answerReceived;
        }

        public override bool IsSessionExpired()
        {
            return false;
        }

        public override bool IsLostConnection()
        {
            return false;
        }

        private void OnInitComplete()
        {
            // These lines only log the token and session state. The routine finishes whatever
            // their values are.
            LOG.Debug("FB token present after InitFB: " + (FBCommonBinding.Shared().getAccessToken() != null));
            LOG.Debug("FB isSessionValid after InitFB: " + FBCommonBinding.Shared().isSessionValid());
            m_answerReceived = true;
        }
    }
}
