// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP request (GET, or POST when data is given) running in the background.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseCookies = false });

        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            m_task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await s_client.SendAsync(request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    // Only response.Headers are copied, so content headers such as Content-Type
                    // never appear, and no STATUS entry is added; Unity's responseHeaders include
                    // both.
                    foreach (var h in response.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        public string url { get; private set; }
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        /// <summary>The response's headers, names in upper case as Unity gives them.</summary>
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }
        public bool isDone { get { return m_task.IsCompleted; } }
        /// <summary>Null on success; the HTTP status line or the failure's message otherwise.</summary>
        public string error { get { return isDone ? m_error : null; } }
        public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        /// <summary>
        /// This does nothing here, so the request keeps running, whereas Unity's Dispose aborts a
        /// pending download.
        /// </summary>
        public void Dispose() { }
    }
}
