/*
 * Sends one analytics parameter set per call. SendEvent adds a fresh WWWSender component, has it
 * post to the configured server URL, and destroys that component in whichever callback fires.
 * Outcomes are only logged, and the sender itself keeps no per-request state.
 */
using System.Collections.Generic;
using log4net;

namespace IxleNor.Statistics.Google.Transport
{
    public class RequestSender
    {
        private static ILog LOG = LogManager.GetLogger(typeof(RequestSender));
        private static RequestSender _instance = null;

        public static RequestSender GetInstance()
        {
            if (_instance == null)
                _instance = new RequestSender();

            return _instance;
        }

		public void SendEvent( Dictionary<string, string> parameters )
        {
			WWWSender sender = WWWSender.CreateInstance();
			// A repeat count of 2 allows two retries after the first failure, so up to three
			// attempts are made before the error callback runs.
			sender.RequestUrl( GoogleAnaliticsConfiguration.GetInstance().ServerUrl, parameters, 2, ( result ) => {
				sender.DestroyInstance();
				SuccessHandler( result );
			}, ( error ) => {
				sender.DestroyInstance();
				ErrorHandler( error );
			} );
        }

		private void SuccessHandler( string result ) {
			LOG.Debug( "Sending google statistics event has been completed: " + result );
		}

		private void ErrorHandler( string error ) {
			LOG.Warn( "Sending google statistics event has been failed: " + error );
		}
    }
}
