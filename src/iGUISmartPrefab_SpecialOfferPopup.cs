/*
 * Sets up a special-offer popup on Start by wiring the close button and laying out two item
 * prefabs side by side inside a gizmo area. Awake records the component in a static field that
 * getInstance returns, so the last awakened instance is the one returned.
 */
using UnityEngine;

public class iGUISmartPrefab_SpecialOfferPopup : MonoBehaviour {

	[HideInInspector]
	public iGUI.iGUIPanel specialOfferPopup;
	[HideInInspector]
	public iGUI.iGUIButton specialOfferCrossButton;
	[HideInInspector]
	public iGUI.iGUIContainer specialOfferGizmo;
	
	private static iGUISmartPrefab_SpecialOfferPopup instance;
	
	private void Awake(){
		instance = this;
	}
	
	public static iGUISmartPrefab_SpecialOfferPopup getInstance() {
		return iGUISmartPrefab_SpecialOfferPopup.instance;
	}

	// Use this for initialization
	public void Start () {
		iGUIButtonActionWrapper.WrapButtonClickCallback(specialOfferCrossButton, OnCrossButtonClick);
		
		// Create items
		iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> fishbucks 	= iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>.Create(specialOfferPopup);
		iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> secondItem 		= iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>.Create(specialOfferPopup);
		
		// Divide objects
		UnityEngine.Rect [] positions = GUIHelper.GetPositionFromGizmo(specialOfferGizmo, 
																	   fishbucks.GuiElement, 
	                                                         		   2,
	                                                         		   20,
	                                                         		   true);
		fishbucks.GuiElement.setPositionAndSize(positions[0]);
		secondItem.GuiElement.setPositionAndSize(positions[1]);
	}
	
	public void OnCrossButtonClick(iGUI.iGUIElement caller)
	{
	}
}
