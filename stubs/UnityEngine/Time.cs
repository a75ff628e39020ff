// Stand-in for UnityEngine.Time (Unity engine): frame time, advanced by Engine.Frame from the real clock.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static readonly Stopwatch s_clock = Stopwatch.StartNew();

        /// <summary>Seconds since the start, taken at the start of the frame.</summary>
        public static float time { get; internal set; }
        /// <summary>Real seconds between the previous frame's start and this one's, at most a third of a second.</summary>
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
    }
}
