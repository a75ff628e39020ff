/*
 * Sends play that starts in any scene other than "startup" to the startup scene. On Awake it
 * destroys the other objects in the current scene and loads startup, and a static flag stops later
 * scenes from doing it again.
 */
using UnityEngine;
using log4net;

public class DebugStartupFromAnyScene : MonoBehaviour
{
	static ILog LOG = LogManager.GetLogger (typeof(DebugStartupFromAnyScene));
	/// <summary>
	/// The flag is static, so it stays set across scene loads. Once it is true, Awake in later
	/// scenes does nothing.
	/// </summary>
	static bool hasStartupFinished = false;

	void Awake ()
	{
		if (Application.loadedLevelName == "startup")
			hasStartupFinished = true;
		if (!hasStartupFinished) {
			DestroyAllObjectsInCurrentSceneToPerformCleanStartup ();
			LOG.Debug ("Game started not from startup scene. Loading startup scene.\n");
			Application.LoadLevel ("startup");
			hasStartupFinished = true;
		} 
	}

	void DestroyAllObjectsInCurrentSceneToPerformCleanStartup ()
	{
		GameObject[] sceneObjects = (GameObject[])GameObject.FindObjectsOfType (typeof(GameObject));
		foreach (GameObject sceneObject in sceneObjects) {
			if (sceneObject != gameObject)
				Destroy (sceneObject);
		}
	}
}
