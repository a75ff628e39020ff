using UnityEngine;

/// <summary>
/// Static accessor that returns whichever instance ran Awake last.
/// </summary>
public class iGUISmartPrefab_ObjSimpleClockObject : MonoBehaviour 
{
	private static iGUISmartPrefab_ObjSimpleClockObject instance;
	
	void Awake()
	{	
		instance = this;
	}

	public static iGUISmartPrefab_ObjSimpleClockObject getInstance()
	{
		return instance;
	}
}
