// Stand-in for UnityEngine.Coroutine (Unity engine): a routine started by MonoBehaviour.StartCoroutine, stepped once a frame by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_lastStepFrame = -1;
        Coroutine m_waiter;   // the routine that yielded this one: resumed as soon as this one ends
        object m_waitFor;
        float m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }

        /// <summary>True while what the routine last yielded still holds it back.</summary>
        bool Waiting
        {
            get
            {
                if (m_waitFor is Coroutine co) return !co.m_done;
                if (m_waitFor is WWW www) return !www.isDone;
                if (m_waitFor is WaitForSeconds) return Time.realtimeSinceStartup < m_resumeAt;
                return false;
            }
        }

        /// <summary>Runs the routine to its next yield unless it is still waiting; an exception ends it and is logged.</summary>
        internal void Step()
        {
            if (m_done || Waiting) return;
            m_lastStepFrame = Time.frameCount;
            bool more = false;
            try { more = m_routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); }
            if (!more)
            {
                m_done = true;
                if (m_waiter != null && m_waiter.m_waitFor == this) m_waiter.Step();
                return;
            }
            m_waitFor = m_routine.Current;
            if (m_waitFor is IEnumerator nested) m_waitFor = m_owner.StartCoroutine(nested);
            if (m_waitFor is Coroutine co) co.m_waiter = this;
            if (m_waitFor is WaitForSeconds w) m_resumeAt = Time.realtimeSinceStartup + w.m_seconds;
        }
    }
}
