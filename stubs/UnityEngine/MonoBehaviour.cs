// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of scripts; messages are called by name, coroutines and Invoke run in Engine.Frame.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        /// <summary>Runs the routine at once up to its first yield, then once a frame (Unity's order).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.s_coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.s_coroutines.Where(c => c.m_owner == this && c.m_routine == routine)) co.m_done = true;
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Time.time + time)); }
        public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => i.Owner == this); }
        public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
        public bool IsInvoking() { return Engine.s_invokes.Any(i => i.Owner == this); }
        public bool IsInvoking(string methodName) { return Engine.s_invokes.Any(i => i.Owner == this && i.Method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
