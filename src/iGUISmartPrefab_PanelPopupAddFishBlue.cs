/*
 * Keeps a static reference to the last awakened instance, returned by getInstance, or null before
 * that.
 */
using UnityEngine;

public class iGUISmartPrefab_PanelPopupAddFishBlue : MonoBehaviour {
	
	private static iGUISmartPrefab_PanelPopupAddFishBlue instance;

	void Awake() {
		instance=this;	
		
	}
	
	public static iGUISmartPrefab_PanelPopupAddFishBlue getInstance() {
		return instance;
	}
}
