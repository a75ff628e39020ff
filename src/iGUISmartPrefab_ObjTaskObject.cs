/*
 * Keeps a static reference to the most recently awakened instance; getInstance returns null until
 * one has awoken.
 */
using UnityEngine;

public class iGUISmartPrefab_ObjTaskObject : MonoBehaviour {
	
	private static iGUISmartPrefab_ObjTaskObject instance;

	void Awake() {
		instance=this;	
		
	}
	public static iGUISmartPrefab_ObjTaskObject getInstance() {
		return instance;
	}
}
