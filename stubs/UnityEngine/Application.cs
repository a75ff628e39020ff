// Stand-in for UnityEngine.Application (Unity engine): level loading (done by Engine at the end of the frame), platform, URLs.
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>WindowsPlayer, or the platform the GAME_PLATFORM environment variable names (e.g. Android).</summary>
        public static RuntimePlatform platform
        {
            get { RuntimePlatform p; return System.Enum.TryParse(System.Environment.GetEnvironmentVariable("GAME_PLATFORM"), out p) ? p : RuntimePlatform.WindowsPlayer; }
        }

        /// <summary>Replaces the scene's objects (all but DontDestroyOnLoad ones) at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }

        /// <summary>No browser here: the URL is written to the console.</summary>
        public static void OpenURL(string url) { Debug.Log("[device] OpenURL " + url); }

        /// <summary>No hosting web page here: the call is written to the console.</summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("[device] ExternalCall " + functionName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public static void Quit() { Engine.QuitRequested = true; }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Raised for each exception the engine logs (Debug.LogException).</summary>
        public static event LogCallback logMessageReceived;
        internal static void ResetLog() { logMessageReceived = null; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { var h = logMessageReceived; if (h != null) h(condition, stackTrace, type); }
    }
}
