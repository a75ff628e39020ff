/*
 * Lake popup that differs from its base only in the capacity text, a format with two placeholders;
 * formatted with 3 and 10 it reads "Capacity: 3 / 10".
 */
using UnityEngine;
using iGUI;
using SocialFishing;

#pragma warning disable 114


public class iGUISmartPrefab_LakePopup : iGUISmartPrefab_LakePopupBase
{    
    protected override void Init()
    {
        base.Init();
    }

    protected override string GetCapacityFormat()
    {
        return "Capacity: {0} / {1}";
    }
}
