/*
 * Fish display item that uses the shared fish base unchanged.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Catalog;

public class iGUISmartPrefab_ObjFishSmallObjectVisitor : iGUISmartPrefab_ObjFishSmallObjectBase {

}
