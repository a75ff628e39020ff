/*
 * Exposes button1 and a static reference to the last awakened instance, which getInstance returns,
 * or null before any.
 */
using iGUI;
using UnityEngine;

public class iGUISmartPrefab_PanelPopupBlue : MonoBehaviour {
	
	[HideInInspector]
	public iGUIButton button1;
	
	private static iGUISmartPrefab_PanelPopupBlue instance;

	void Awake() {
		instance=this;	
		
	}
	
	public static iGUISmartPrefab_PanelPopupBlue getInstance() {
		return instance;
	}
}
