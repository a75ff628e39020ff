/*
 * Yellow item panel that shows an item's name and its asset image, with the parameter label
 * hidden.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjItemYellowObject : SmartObjectBase {

    [HideInInspector]
    public iGUIPanel objItemYellowObjectPanel;

    [HideInInspector]
    public iGUIContainer gizmoButton;

    [HideInInspector]
    public iGUILabel labelItemName;

    [HideInInspector]
    public iGUILabel labelParams;
    
    public void SetItem(SocialFishing.Catalog.XMLModel.Asset asset, string name)
    {
        labelParams.enabled = false;
        labelItemName.label.text = name;
        // Each SetItem call asks for a new image proxy in the gizmo container and loads the asset
        // into it, anchored top-left.
        var gizmoImageProxy = iGUIImageProxy.CreateImageProxy(gizmoButton);
        gizmoImageProxy.LoadImageFromAsset(asset, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
    }
}
