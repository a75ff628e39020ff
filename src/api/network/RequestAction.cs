using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocialFishing;
using api.async;
using log4net;

namespace api.network
{
    /// <summary>
    /// Sends a request to the current game server address with the engine's WWW, polled once a
    /// frame: the session cookie goes in the headers, a cookie the server sets is kept, and a
    /// request taking longer than Constants.TIMEOUT milliseconds fails as timed out.
    /// </summary>
    public abstract class RequestAction : IRequestAction
    {
        private static ILog LOG = LogManager.GetLogger(typeof(RequestAction));

        private string m_path;
        private string m_serverAddr;

        protected RequestAction(string path)
        {
            m_path = path;
        }

        /// <summary>
        /// Text appended to the path ("?a=b"), empty for none.
        /// </summary>
        protected abstract string GetQuery();

        /// <summary>
        /// The body to post; null for a GET.
        /// </summary>
        protected abstract byte[] GetBody();

        public string GetServerAddr()
        {
            return m_serverAddr;
        }

        public IEnumerator Execute(ResponseHandler onResponse, ErrorHandler onError, Action<Exception> onException)
        {
            WWW www;
            try
            {
                m_serverAddr = Balancer.GetInstance().PlayServerPool.GetAddress();
                string url = m_serverAddr + m_path + GetQuery();
                LOG.Debug("Request: " + url);
                Dictionary<string, string> headers = new Dictionary<string, string>();
                foreach (DictionaryEntry entry in Session.SessionCookie)
                {
                    if (entry.Value != null)
                        headers[(string)entry.Key] = (string)entry.Value;
                }
                byte[] body = GetBody();
                if (body != null)
                    headers["Content-Type"] = "application/json";
                www = new WWW(url, body, headers);
            }
            catch (Exception e)
            {
                LOG.Warn("Request could not be sent: " + e.Message);
                onException(e);
                yield break;
            }

            DateTime deadline = DateTime.UtcNow.AddMilliseconds(Constants.TIMEOUT);
            while (!www.isDone)
            {
                if (DateTime.UtcNow > deadline)
                {
                    LOG.Warn("Request timed out: " + m_path);
                    onError("Request timed out");
                    yield break;
                }
                yield return null;
            }

            string cookie;
            if (www.responseHeaders.TryGetValue("SET-COOKIE", out cookie))
                Session.SetSessionCookie(cookie.Split(';')[0]);

            if (www.error != null)
                onError(www.error);
            else
                onResponse(www.text);
        }
    }
}
