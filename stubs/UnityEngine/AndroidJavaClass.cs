// Stand-in for UnityEngine.AndroidJavaClass (Unity engine's Java bridge): there is no device, so a call is only written to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        readonly string m_className;

        public AndroidJavaClass(string className) { m_className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[device] " + m_className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public void Dispose() { }
    }
}
