// Stand-in for UnityEngine.AndroidJavaClass (Unity engine's Java bridge): there is no device, so a call is written to the console and kept in Calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        readonly string m_className;

        /// <summary>Every static call made, in order: "Class.Method(arg, ...)".</summary>
        public static readonly List<string> Calls = new List<string>();

        public AndroidJavaClass(string className) { m_className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            string call = m_className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")";
            lock (Calls) Calls.Add(call);
            Debug.Log("[device] " + call);
        }

        public void Dispose() { }
    }
}
