/*
 * Keeps the last instance whose Awake ran in a static field; getInstance returns it, or null
 * before any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ObjLakeCellShortVisitorObject : MonoBehaviour
{
	private static iGUISmartPrefab_ObjLakeCellShortVisitorObject instance;

	void Awake()
	{	
		instance = this;
	}

	public static iGUISmartPrefab_ObjLakeCellShortVisitorObject getInstance()
	{
		return instance;
	}
}
