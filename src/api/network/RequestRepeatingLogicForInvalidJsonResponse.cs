/*
 * Decides whether a network request should be retried based on its latest outcome, with a retry
 * budget read from a catalog constant. Each callback records whether the last result warrants a
 * repeat and spends one try. ShouldRepeat combines that flag with the remaining tries, so one of
 * the callbacks must run before it is asked.
 */
using api.network;
using api.@async;
using System;
using JsonCSharpClassGenerator;
using SocialFishing.Catalog;

namespace api.network
{
    public class RequestRepeatingLogicForInvalidJsonResponse: IRequestRepeatingLogic
    {
        /// <summary>
        /// Null until the first result arrives, which lets ShouldRepeat detect that it was called
        /// before any outcome was recorded.
        /// </summary>
        private bool? m_shouldRepeat;
        private int m_triesCounter = 3;

        public RequestRepeatingLogicForInvalidJsonResponse()
        {
            // The configured count replaces the field's default of 3. Because every result spends
            // a try, a value of 3 allows at most two repeats: the counter goes 3 to 2 to 1 to 0,
            // and the third result no longer repeats.
            m_triesCounter = CatalogManager.Shared.ConstantsManager.GetIntConstant("const.repeat_request_for_empty_response_tries");
        }

        private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(RequestRepeatingLogicForInvalidJsonResponse));

        public void OnResponseReceived(string response)
        {
            if (response == null || response.Equals(string.Empty) || response.Trim().Equals(string.Empty) )
            {
                LOG.Warn("Request will be repeated, because empty result has been received.");
                m_shouldRepeat = true;
            }
            else if (response != null && 
                     !response.Equals(string.Empty) && 
                     !response.Trim().Equals(string.Empty) &&
                     !JsonCSharpClassGenerator.JsonClassHelper.IsValidJson(response) &&
                     !response.Equals("401") &&
                     !response.Equals("400"))
            {
                LOG.Warn("Request will be repeated, because invalid json result has been received: " + response);
                m_shouldRepeat = true;
            }
            else if (response != null && response.Equals("400"))
            {
                LOG.Warn("Request will be repeated, because bad request result has been received: " + response);
                m_shouldRepeat = true;
            }
            else
            {
                m_shouldRepeat = false;
            }
            m_triesCounter--;
        }

        public void OnErrorReceived(string message)
        {
            // An error message containing "400" anywhere is retried, and any other error is not.
            if (message != null && message.Contains("400"))
            {
                LOG.Warn("Request will be repeated, because error 400 has been received.");
                m_shouldRepeat = true;
            }
            else
            {
                m_shouldRepeat = false;
            }
            m_triesCounter--;
        }

        public void OnExceptionReceived(Exception ex)
        {
            m_shouldRepeat = true;
            m_triesCounter--;
        }

        public bool ShouldRepeat()
        {
            if(m_shouldRepeat == null)
            {
                LOG.Error("Unexpected call to ShouldRepeat before any result has been received.");
                return false;
            }
            return m_shouldRepeat.Value && m_triesCounter > 0;
        }
    }
}
