/*
 * Run is driven as a coroutine; GetResult is read once Run has finished.
 */
using System.Collections;

namespace SocialFishing.StoreKit
{
	public abstract class BaseRoutine
	{
		abstract public IEnumerator Run();
	}

	public abstract class BaseRoutineWithResult<T> : BaseRoutine
	{
		abstract public T GetResult();
	}
}
