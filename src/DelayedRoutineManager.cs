using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions after a delay, across scene changes. The action never runs inside RunDelayed,
/// even with a delay of 0.
/// </summary>
public class DelayedRoutineManager : GameObjectGameSingleton<DelayedRoutineManager>
{
	private int m_lastRoutineId;
	private Dictionary<int, Coroutine> m_routines = new Dictionary<int, Coroutine>();

	/// <summary>
	/// Returns the id that CancelAndRemoveDelayedRoutine takes.
	/// </summary>
	public int RunDelayed(Action action, long delayMilliseconds)
	{
		int id = ++m_lastRoutineId;
		m_routines[id] = StartCoroutine(RunAfter(id, action, delayMilliseconds / 1000f));
		return id;
	}

	/// <summary>
	/// An id that has already run or was cancelled is ignored.
	/// </summary>
	public void CancelAndRemoveDelayedRoutine(int routineId)
	{
		Coroutine routine;
		if (m_routines.TryGetValue(routineId, out routine))
		{
			StopCoroutine(routine);
			m_routines.Remove(routineId);
		}
	}

	private IEnumerator RunAfter(int id, Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		m_routines.Remove(id);
		action();
	}
}
