/*
 * Holds a reference to a container element, and a static getInstance accessor returns the most
 * recently awakened instance.
 */
using UnityEngine;

public class iGUISmartPrefab_StatisticPopup : MonoBehaviour {

	[HideInInspector]
	public iGUI.iGUIContainer container1;
	
	private static iGUISmartPrefab_StatisticPopup instance;
	
	private void Awake(){
		instance = this;
	}
	
	public static iGUISmartPrefab_StatisticPopup getInstance() {
		return iGUISmartPrefab_StatisticPopup.instance;
	}
}
