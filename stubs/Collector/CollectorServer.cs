// Stand-in for the analytics collector (the Measurement Protocol endpoint that src/Resources/_Configs/google_stats
// names as server_url): a plain HTTP listener on 127.0.0.1 that keeps every form post it receives, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Collector
{
    public class CollectorServer
    {
        readonly List<Dictionary<string, string>> m_received = new List<Dictionary<string, string>>();
        HttpListener m_listener;

        /// <summary>The form posts received so far, oldest first: field name to decoded value.</summary>
        public List<Dictionary<string, string>> Received
        {
            get { lock (m_received) return new List<Dictionary<string, string>>(m_received); }
        }

        /// <summary>Listens on http://127.0.0.1:port/ (any path) until Stop.</summary>
        public void Start(int port)
        {
            m_listener = new HttpListener();
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            Task.Run(() => Loop(m_listener));
        }

        public void Stop()
        {
            if (m_listener == null) return;
            m_listener.Close();
            m_listener = null;
        }

        async Task Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                try { Handle(context); }
                catch (Exception e) { Console.Error.WriteLine("Collector: " + e.Message); }
            }
        }

        void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 405;
                context.Response.Close();
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var fields = ParseForm(body);
            lock (m_received) m_received.Add(fields);
            string ec, ea;
            fields.TryGetValue("ec", out ec); fields.TryGetValue("ea", out ea);
            Console.WriteLine("collector: " + ec + "/" + ea);
            context.Response.StatusCode = 200;
            context.Response.Close();
        }

        /// <summary>"k=v&amp;k2=v2&amp;" (trailing "&amp;" allowed): names and values URL-decoded; a repeated name keeps its last value.</summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            var fields = new Dictionary<string, string>();
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                fields[WebUtility.UrlDecode(name)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }
    }
}
