using UnityEngine;

/// <summary>
/// Static accessor to the last awoken instance. It returns null before any Awake.
/// </summary>
public class iGUISmartPrefab_ObjSimpleClockShortObject : MonoBehaviour 
{
	private static iGUISmartPrefab_ObjSimpleClockShortObject instance;
	
	void Awake()
	{	
		instance = this;
	}

	public static iGUISmartPrefab_ObjSimpleClockShortObject getInstance()
	{
		return instance;
	}
}
