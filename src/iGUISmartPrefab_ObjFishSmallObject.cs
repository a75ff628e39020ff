/*
 * Fish display item that adds one container to the shared fish base.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Catalog;

public class iGUISmartPrefab_ObjFishSmallObject : iGUISmartPrefab_ObjFishSmallObjectBase {

	[HideInInspector]
	public iGUIContainer container1;
}
