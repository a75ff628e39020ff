// Stand-in for UnityEngine.WaitForSeconds (Unity engine): a coroutine yielding it resumes after the given (real) seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
}
