/*
 * Holds a static reference to the latest awakened instance, returned by getInstance, or null
 * before any.
 */
using UnityEngine;

public class iGUISmartPrefab_PinYellowObject : MonoBehaviour {
	
	private static iGUISmartPrefab_PinYellowObject instance;

	void Awake() {
		instance=this;	
		
	}
	
	public static iGUISmartPrefab_PinYellowObject getInstance() {
		return instance;
	}
}
