using UnityEngine;

/// <summary>
/// One T for the current scene: GetInstance returns the T the scene holds, or creates it on a new
/// GameObject of the scene, and calls InitSingletonInstance once. A scene change destroys it, and
/// the next scene gets its own.
/// </summary>
public class GameObjectSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T GetInstance()
	{
		if (m_instance == null)
		{
			m_instance = (T)Object.FindObjectOfType(typeof(T));
			if (m_instance == null)
				m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			GameObjectSceneSingleton<T> singleton = m_instance as GameObjectSceneSingleton<T>;
			if (singleton != null)
				singleton.InitSingletonInstance();
		}
		return m_instance;
	}

	protected virtual void InitSingletonInstance()
	{
	}
}
