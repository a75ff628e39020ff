/*
 * Holds references to an item container, four directional pointer images and a panel, and has no
 * behavior of its own.
 */
using iGUI;
using UnityEngine;

public class iGUISmartPrefab_PopupPanel : SmartObjectBase {
	
	[HideInInspector]
	public iGUIContainer itemContainer;
	
	[HideInInspector]
	public iGUIImage pointerDown;
	
	[HideInInspector]
	public iGUIImage pointerLeft;
	
	[HideInInspector]
	public iGUIImage pointerRight;
	
	[HideInInspector]
	public iGUIImage pointerUp;
	
	[HideInInspector]
	public iGUIPanel panel;
	
}
