/*
 * Stores the most recently awakened instance statically; getInstance returns it, or null before
 * any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ObjPlacePanelBlueObject : MonoBehaviour 
{
	private static iGUISmartPrefab_ObjPlacePanelBlueObject instance;
	
	void Awake()
	{	
		instance = this;
	}

	public static iGUISmartPrefab_ObjPlacePanelBlueObject getInstance()
	{
		return instance;
	}
}
