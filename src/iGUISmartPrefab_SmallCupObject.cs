/*
 * Holds references to a cup container, icon image and place label; Awake stores the component in a
 * static field that getInstance returns.
 */
using UnityEngine;

public class iGUISmartPrefab_SmallCupObject : MonoBehaviour {

	[HideInInspector]
	public iGUI.iGUIContainer tournamentCup;
	[HideInInspector]
	public iGUI.iGUIImage cupIconImage;
	[HideInInspector]
	public iGUI.iGUILabel placeLabel;
	
	/// <summary>
	/// Overwritten by each Awake, so getInstance returns the most recently awakened component.
	/// </summary>
	private static iGUISmartPrefab_SmallCupObject instance;
	
	private void Awake(){
		instance = this;
	}
	
	public static iGUISmartPrefab_SmallCupObject getInstance() {
		return iGUISmartPrefab_SmallCupObject.instance;
	}

	// Use this for initialization
	public void Start () {
	}
}
