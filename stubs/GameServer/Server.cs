// Stand-in for the game's server (not part of this repository): a plain HTTP server on 127.0.0.1 that answers
// the endpoints the client calls (src/ServerAPIManager.cs, src/api/*Service.cs) with the bodies it expects.
// It keeps accounts and profiles, pending events, sessions and the answers to actions in memory; it is not a
// rebuild of the real server (no tournaments run, no real social sign-in: social tokens are the social
// stand-in's "local:<id>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Serves the client's HTTP calls from in-memory state: Start opens the listener and a
    /// background thread that hands each incoming request to the thread pool, where Handle reads
    /// the body and runs Answer while holding m_lock, turning any exception into a 400 with its
    /// message. Answer serves the ping, login and log-report paths to anyone; every other path
    /// needs a session cookie that Login issued and that maps to a user id, otherwise it gets a
    /// 401. Actions go through Execute, which answers "start_tournament" by matching accounts,
    /// answers the three global tournament actions from m_gtSessions, and answers other types from
    /// ActionAnswers. Event and session ids come from one shared counter in NewId. GetProfile,
    /// PendingEvents, SendEvent, EndSessions and GlobalTournamentPoints take the same lock, so they
    /// can be called while requests are being served.
    /// </summary>
    public class Server
    {
        class Account
        {
            public string UserId;
            public JObject Profile = new JObject();
            public long Created;
            public List<JObject> Events = new List<JObject>();
        }

        readonly object m_lock = new object();
        readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
        HttpListener m_listener;
        Thread m_thread;
        int m_nextId;

        /// <summary>A global tournament session: its player, start, casts left (active while some are), the fish it may draw, the drawn fish not reported yet, its points.</summary>
        class GlobalTournamentSession
        {
            public string UserId, UserName, TournamentId, StartTime;
            public int CastsLeft;
            public string[] Fishes;
            public readonly Dictionary<string, float> Drawn = new Dictionary<string, float>();
            public float Points;
        }

        readonly Dictionary<string, GlobalTournamentSession> m_gtSessions = new Dictionary<string, GlobalTournamentSession>();
        readonly Random m_random = new Random();

        /// <summary>
        /// The events each action type answers with (ids are given when sent); "start_tournament" is
        /// answered from the accounts instead, and "gt_start_session", "gt_generate_fish", "gt_catch_fish"
        /// from the sessions started in the tournaments "gt_get_tournaments" lists (each session draws
        /// its fish among the tournament's "fishes", weight 0.1..1.5 as the starting tackle lands, and takes each drawn fish's catch once).
        /// Replace an entry to change an answer.
        /// </summary>
        public readonly Dictionary<string, List<JObject>> ActionAnswers = new Dictionary<string, List<JObject>>
        {
            { "get_promo_action", new List<JObject>() },
            { "get_whats_new", new List<JObject> { Event(6, new JObject { ["new_version"] = "1.0", ["new_changes"] = "" }) } },
            { "gt_get_tournaments", new List<JObject> { Event(8, new JObject { ["code"] = "OK", ["tournaments"] = new JArray() }) } },
        };

        /// <summary>The log reports received (form posts to /log_report), oldest first, as posted.</summary>
        public readonly List<string> LogReports = new List<string>();

        public int Port { get; private set; }

        /// <summary>A server that disagrees: this many next profile saves are answered but not kept.</summary>
        public int ProfileSavesToIgnore;

        public void Start(int port)
        {
            Port = port;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            m_thread.Start();
        }

        public void Stop()
        {
            if (m_listener == null) return;
            m_listener.Close();
            m_listener = null;
        }

        /// <summary>Forgets every session: the next request of a signed-in client is answered 401.</summary>
        public void EndSessions()
        {
            lock (m_lock) m_sessions.Clear();
        }

        /// <summary>The stored profile of a user, null for an unknown one.</summary>
        public JObject GetProfile(string userId)
        {
            lock (m_lock) return m_accounts.TryGetValue(userId, out var a) ? (JObject)a.Profile.DeepClone() : null;
        }

        /// <summary>The events waiting for a user (sent to them and not closed yet).</summary>
        public JObject[] PendingEvents(string userId)
        {
            lock (m_lock) return m_accounts.TryGetValue(userId, out var a) ? a.Events.Select(e => (JObject)e.DeepClone()).ToArray() : new JObject[0];
        }

        /// <summary>Sends an event to a user, as another user would: it waits among the user's pending events.</summary>
        public void SendEvent(string userId, JObject evnt)
        {
            lock (m_lock) GetOrCreate(userId).Events.Add(Numbered((JObject)evnt.DeepClone()));
        }

        static JObject Event(int type, JObject parameters)
        {
            return new JObject { ["type"] = type, ["params"] = parameters };
        }

        static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }

        void Serve()
        {
            HttpListener listener = m_listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            int status = 200;
            string answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (m_lock) answer = Answer(context, body, ref status);
            }
            catch (Exception e)
            {
                status = 400;
                answer = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { } // the server was stopped meanwhile
        }

        string Answer(HttpListenerContext context, string body, ref int status)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/log_report") { LogReports.Add(body); return ""; }
            JObject request = body.Trim().Length > 0 ? JObject.Parse(body) : new JObject();
            switch (path)
            {
                case "/api/ping/time": return new JObject { ["time"] = Now() }.ToString();
                case "/api/ping/version": return new JObject { ["minAllowedClientVersion"] = "0.0", ["minAllowedProtocolVersion"] = "0.0" }.ToString();
                case "/api/auth/login": return Login(context, request, ref status);
            }

            string cookie = context.Request.Cookies["session"] != null ? context.Request.Cookies["session"].Value : null;
            if (cookie == null || !m_sessions.TryGetValue(cookie, out string userId))
            {
                status = 401;
                return "";
            }
            Account account = m_accounts[userId];
            switch (path)
            {
                case "/api/auth/logout":
                    m_sessions.Remove(cookie);
                    return "{}";
                case "/api/account/update":
                    Account target = GetOrCreate((string)request["userId"] ?? userId);
                    if (ProfileSavesToIgnore > 0) ProfileSavesToIgnore--;
                    else target.Profile = (JObject)request["profile"];
                    Close(target, request["closeEvents"]);
                    return new JObject { ["userId"] = target.UserId }.ToString();
                case "/api/account/events":
                    return new JObject { ["events"] = new JArray(account.Events) }.ToString();
                case "/api/account/events/close":
                    Account owner = GetOrCreate((string)request["userId"] ?? userId);
                    Close(owner, request["eventIds"]);
                    return new JObject { ["userId"] = owner.UserId }.ToString();
                case "/api/users/create":
                    GetOrCreate((string)request["userId"]);
                    return "{}";
                case "/api/users":
                    var accounts = new JArray();
                    foreach (string id in context.Request.QueryString.GetValues("userIds") ?? new string[0])
                        accounts.Add(m_accounts.TryGetValue(id, out var a) ? new JObject { ["userId"] = id, ["profile"] = a.Profile } : null);
                    return new JObject { ["accounts"] = accounts }.ToString();
                case "/api/users/send":
                    JObject sent = (JObject)request["event"].DeepClone();
                    sent["id"] = NewId();
                    GetOrCreate((string)request["userId"]).Events.Add(sent);
                    return "{}";
                case "/api/actions/execute":
                    return new JObject { ["events"] = Execute(userId, (JObject)request["action"], ref status) }.ToString();
            }
            status = 404;
            return "";
        }

        string Login(HttpListenerContext context, JObject request, ref int status)
        {
            string userId;
            string deviceId = (string)request["deviceId"];
            JToken authParams = request["authParams"];
            if ((string)request["authType"] == "gst" && authParams?["uuid"] != null)
                userId = "gst:" + (string)authParams["uuid"];
            else if ((string)request["authType"] == "fbk" && ((string)authParams?["authToken"] ?? "").StartsWith(FBCommonBinding.TokenPrefix))
                userId = "fbk:" + ((string)authParams["authToken"]).Substring(FBCommonBinding.TokenPrefix.Length);
            else
            {
                status = 401;
                return "";
            }
            Account account = GetOrCreate(userId);
            string session = Guid.NewGuid().ToString("N");
            m_sessions[session] = userId;
            context.Response.AppendHeader("Set-Cookie", "session=" + session + "; Path=/");
            var events = new JArray(account.Events);
            events.Add(new JObject { ["id"] = NewId(), ["type"] = 1, ["params"] = new JObject { ["time"] = Now(), ["uuid"] = deviceId } });
            return new JObject { ["account"] = new JObject { ["userId"] = userId, ["events"] = events, ["profile"] = account.Profile, ["_created"] = account.Created } }.ToString();
        }

        JArray Execute(string userId, JObject action, ref int status)
        {
            string type = (string)action["type"];
            if (type == "start_tournament")
            {
                // Players of the level range whose profiles are of the asker's format, which the asker's game reads.
                int max = int.Parse((string)action["params"]?["maxPlayers"] ?? "0");
                int from = int.Parse((string)action["params"]?["fromLevel"] ?? "0"), to = int.Parse((string)action["params"]?["toLevel"] ?? int.MaxValue.ToString());
                string format = (string)m_accounts[userId].Profile["format_version"];
                var players = new JObject();
                foreach (string id in m_accounts.Keys.Where(id => id != userId && m_accounts[id].Profile.HasValues && (string)m_accounts[id].Profile["format_version"] == format
                    && (int?)m_accounts[id].Profile["level"] >= from && (int?)m_accounts[id].Profile["level"] <= to).Take(max))
                    players[id] = id;
                return new JArray(Numbered(Event(4, players)));
            }
            if (type == "gt_start_session" || type == "gt_generate_fish" || type == "gt_catch_fish")
                return new JArray(Numbered(GlobalTournament(userId, type, (JObject)action["params"] ?? new JObject())));
            if (!ActionAnswers.TryGetValue(type ?? "", out var answers))
            {
                status = 400;
                return new JArray();
            }
            return new JArray(answers.Select(e => Numbered(WithSessions((JObject)e.DeepClone(), userId))));
        }

        /// <summary>The tournaments of a list with their sessions: all of them among the top ones, the asker's active ones.</summary>
        JObject WithSessions(JObject answer, string userId)
        {
            foreach (JObject t in answer["params"]?["tournaments"] ?? new JArray())
            {
                var sessions = m_gtSessions.Where(x => x.Value.TournamentId == (string)t["tournamentId"]).ToArray();
                t["topSessions"] = new JArray(((JArray)t["topSessions"] ?? new JArray()).Concat(sessions.Select(Session)).ToArray());
                t["activeSessions"] = new JArray(sessions.Where(x => x.Value.UserId == userId && x.Value.CastsLeft > 0).Select(Session).ToArray());
            }
            return answer;
        }

        static JObject Session(KeyValuePair<string, GlobalTournamentSession> x)
        {
            return new JObject { ["id"] = x.Key, ["userName"] = x.Value.UserName, ["userId"] = x.Value.UserId, ["startTime"] = x.Value.StartTime,
                ["points"] = x.Value.Points, ["castsLeft"] = x.Value.CastsLeft };
        }

        JObject GlobalTournament(string userId, string type, JObject parameters)
        {
            if (type == "gt_start_session")
            {
                JToken tournament = ActionAnswers["gt_get_tournaments"].SelectMany(e => e["params"]?["tournaments"] ?? new JArray())
                    .FirstOrDefault(t => (string)t["tournamentId"] == (string)parameters["tournament_id"]);
                if (tournament == null)
                    return Event(7, new JObject { ["code"] = "TOURNAMENT_NOT_FOUND" });
                // The player's active session is told of, unless a new one is to end it.
                var active = m_gtSessions.FirstOrDefault(x => x.Value.UserId == userId && x.Value.CastsLeft > 0);
                if (active.Value != null && !((bool?)parameters["override_existing"] ?? false))
                    return Event(7, Started("ACTIVE_SESSION_FOUND", active));
                if (active.Value != null)
                    active.Value.CastsLeft = 0;
                var session = new GlobalTournamentSession { UserId = userId, UserName = (string)parameters["player_name"], TournamentId = (string)tournament["tournamentId"], StartTime = Now(),
                    CastsLeft = (int?)tournament["castsCount"] ?? 0, Fishes = (tournament["fishes"] ?? new JArray()).Select(f => (string)f).ToArray() };
                string sessionId = NewId();
                m_gtSessions[sessionId] = session;
                return Event(7, Started("OK", new KeyValuePair<string, GlobalTournamentSession>(sessionId, session)));
            }
            if (!m_gtSessions.TryGetValue((string)parameters["session_id"] ?? "", out var gtSession) || gtSession.UserId != userId)
                return Event(type == "gt_generate_fish" ? 9 : 10, new JObject { ["code"] = "SESSION_IS_OVER" });
            if (type == "gt_catch_fish")
            {
                string number = (string)parameters["uniqueFishNumber"] ?? "";
                if (!gtSession.Drawn.TryGetValue(number, out float weight))
                    return Event(10, new JObject { ["code"] = "WRONG_FISH_ID" });
                gtSession.Drawn.Remove(number);
                gtSession.Points += weight;
                return Event(10, new JObject { ["code"] = "OK" });
            }
            if (gtSession.CastsLeft <= 0 || gtSession.Fishes.Length == 0)
                return Event(9, new JObject { ["code"] = "SESSION_IS_OVER" });
            gtSession.CastsLeft--;
            float drawn = (float)Math.Round(0.1 + m_random.NextDouble() * 1.4, 2);
            string unique = NewId();
            gtSession.Drawn[unique] = drawn;
            return Event(9, new JObject { ["code"] = "OK", ["fishId"] = gtSession.Fishes[m_random.Next(gtSession.Fishes.Length)], ["weight"] = drawn,
                ["strength"] = drawn, ["castsLeft"] = gtSession.CastsLeft, ["uniqueFishNumber"] = unique });
        }

        static JObject Started(string code, KeyValuePair<string, GlobalTournamentSession> x)
        {
            return new JObject { ["code"] = code, ["tournamentId"] = x.Value.TournamentId, ["sessionId"] = x.Key, ["startTime"] = x.Value.StartTime, ["castsLeft"] = x.Value.CastsLeft };
        }

        /// <summary>The points a global tournament session has from the catches it reported.</summary>
        public float GlobalTournamentPoints(string sessionId)
        {
            lock (m_lock) return m_gtSessions.TryGetValue(sessionId, out var s) ? s.Points : 0;
        }

        JObject Numbered(JObject evnt)
        {
            evnt["id"] = NewId();
            return evnt;
        }

        void Close(Account account, JToken ids)
        {
            if (ids == null) return;
            var closed = new HashSet<string>(ids.Select(id => (string)id));
            account.Events.RemoveAll(e => closed.Contains((string)e["id"]));
        }

        Account GetOrCreate(string userId)
        {
            if (!m_accounts.TryGetValue(userId, out Account account))
            {
                account = new Account { UserId = userId, Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                m_accounts[userId] = account;
            }
            return account;
        }

        string NewId() { return (++m_nextId).ToString(); }
    }
}
