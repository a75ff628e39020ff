using UnityEngine;

/// <summary>
/// One T for the whole game: GetInstance creates it on first use on a new GameObject that is kept
/// across scene changes, then calls InitSingletonInstance once.
/// </summary>
public class GameObjectGameSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T GetInstance()
	{
		// A destroyed instance compares equal to null, so it is made anew.
		if (m_instance == null)
		{
			GameObject holder = new GameObject(typeof(T).Name);
			Object.DontDestroyOnLoad(holder);
			m_instance = holder.AddComponent<T>();
			// Assigned before the setup, so a GetInstance call made from it gets this instance.
			GameObjectGameSingleton<T> singleton = m_instance as GameObjectGameSingleton<T>;
			if (singleton != null)
				singleton.InitSingletonInstance();
		}
		return m_instance;
	}

	protected virtual void InitSingletonInstance()
	{
	}
}
