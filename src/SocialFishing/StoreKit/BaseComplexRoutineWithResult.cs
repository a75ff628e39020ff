/*
 * Base for routines that start nested coroutines; the MonoBehaviour passed in hosts their
 * StartCoroutine calls.
 */
namespace SocialFishing.StoreKit
{
	public abstract class BaseComplexRoutineWithResult<T> : BaseRoutine
	{
		protected UnityEngine.MonoBehaviour m_surrogateMonobehaviour;

		abstract public T GetResult();

		public BaseComplexRoutineWithResult(UnityEngine.MonoBehaviour surrogateMonobehaviour)
		{
			this.m_surrogateMonobehaviour = surrogateMonobehaviour;
		}
	}
}
