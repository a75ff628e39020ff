/*
 * Runs one request action repeatedly until its retry policy says stop, then hands only the final
 * outcome to the caller. Execute starts the action's coroutine on the scheduler and passes it this
 * class's three private handlers. Each handler reports the outcome to the IRequestRepeatingLogic
 * and forwards it to the caller when no repeat is wanted. Otherwise it drops the action's server
 * address from the Balancer's play server pool. The loop then asks ShouldRepeat again, so the
 * policy must give the same answer both times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SocialFishing;
using api.async;
using log4net;
using api.network;

namespace api.network
{
    public class RequestRepeater
    {
        private MonoBehaviour m_scheduler;
        private IRequestAction m_request;
        private IRequestRepeatingLogic m_repeatLogic;

        private ResponseHandler m_handler;
        private ErrorHandler m_errHandler;

        public RequestRepeater(MonoBehaviour scheduler, IRequestAction request, IRequestRepeatingLogic repeatLogic)
        {
            m_scheduler = scheduler;
            m_request = request;
            m_repeatLogic = repeatLogic;
        }

        private static ILog LOG = LogManager.GetLogger(typeof(RequestRepeater));
        
        /// <summary>
        /// Stores the caller's handlers in fields, so one repeater serves one Execute at a time.
        /// The yield waits for each attempt's coroutine to finish before deciding whether to start
        /// another.
        /// </summary>
        public IEnumerator Execute(ResponseHandler handler, ErrorHandler errHandler)
        {
            m_handler = handler;
            m_errHandler = errHandler;

            int requestCounts = 0;
            do
            {
                requestCounts++;
                yield return m_scheduler.StartCoroutine(m_request.Execute(ResponseHandler, ErrorHandler, ExceptionHandler));
            }
            while (m_repeatLogic.ShouldRepeat());

            LOG.Info("Request with repeating has been completed.");
        }

        private void ResponseHandler(string response)
        {
            m_repeatLogic.OnResponseReceived(response);
            if (!m_repeatLogic.ShouldRepeat())
            {
                m_handler(response);
            }
            else
            {
                LOG.Info("Request will be repeated after receiving response.");
                RemoveBadAddressFromPool();
            }
        }

        private void ErrorHandler(string message)
        {
            m_repeatLogic.OnErrorReceived(message);
            if (!m_repeatLogic.ShouldRepeat())
            {
                m_errHandler(message);
            }
            else
            {
                LOG.Info("Request will be repeated after receiving error message.");
                RemoveBadAddressFromPool();
            }
        }

        /// <summary>
        /// An exception reaches the caller's errHandler only as its Message string.
        /// </summary>
        private void ExceptionHandler(System.Exception ex)
        {
            m_repeatLogic.OnExceptionReceived(ex);
            if (!m_repeatLogic.ShouldRepeat())
            {
                m_errHandler(ex.Message);
            }
            else
            {
                LOG.Info("Request will be repeated after catching exception.");
                RemoveBadAddressFromPool();
            }
        }

        private void RemoveBadAddressFromPool()
        {
            Balancer.GetInstance().PlayServerPool.RemoveAddress(m_request.GetServerAddr());
        }
    }
}
