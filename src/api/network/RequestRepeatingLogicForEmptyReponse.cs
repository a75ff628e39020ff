/*
 * Retry policy that repeats a request only after an exception, up to a number of tries read from
 * the catalog constant const.repeat_request_for_empty_response_tries.
 */
using UnityEngine;
using SocialFishing.Catalog;
using api.async;
using log4net;

namespace api.network
{
    public class RequestRepeatingLogicForEmptyReponse : IRequestRepeatingLogic
    {
        private bool? m_shouldRepeat;
        /// <summary>
        /// The 3 is replaced in the constructor by the catalog value.
        /// </summary>
        private int m_triesCounter = 3;

        public RequestRepeatingLogicForEmptyReponse()
        {
            m_triesCounter = CatalogManager.Shared.ConstantsManager.GetIntConstant("const.repeat_request_for_empty_response_tries");
        }

        private static ILog LOG = LogManager.GetLogger(typeof(RequestRepeatingLogicForEmptyReponse));

        public void OnResponseReceived(string response)
        {
            m_shouldRepeat = false;
            m_triesCounter--;
        }

        public void OnErrorReceived(string message)
        {
            m_shouldRepeat = false;
            m_triesCounter--;
        }

        public void OnExceptionReceived(System.Exception ex)
        {
            m_shouldRepeat = true;
            m_triesCounter--;
        }

        /// <summary>
        /// Each result uses up one try. With 3 tries, the first two exceptions leave 2 and then 1
        /// and repeat; the third leaves 0 and stops. A response or error message stops at once.
        /// Asking before any result logs an error and returns false.
        /// </summary>
        public bool ShouldRepeat()
        {
            if (m_shouldRepeat == null)
            {
                LOG.Error("Unexpected call to ShouldRepeat before any result has been received.");
                return false;
            }
            return m_shouldRepeat.Value && m_triesCounter > 0;
        }
    }
}
