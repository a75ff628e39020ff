/*
 * Wraps a single label so that callers using IDisplaysLabel can set its text through SetLabel.
 */
using UnityEngine;
using iGUI;

#pragma warning disable 114

public class iGUISmartPrefab_Label : SmartObjectBase, IDisplaysLabel
{
    //
    //Prefab body
    //
    [HideInInspector]
    public iGUILabel label; //iGUILabel

    public void SetLabel(string text) 
    {
        this.label.label.text = text;
    }
}
