/*
 * Builds a pack tile: during Init it creates a ButtonBuyForRealObject inside the pack container,
 * sized and placed from itemButtonsGizmo. Awake stores the component in a static field that
 * getInstance returns. With several tiles that field holds the last one awakened, and it is null
 * before any Awake.
 */
using UnityEngine;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;

#pragma warning disable 114


public class iGUISmartPrefab_ItemPackObject : SmartObjectBase
{    
    //
    //Prefab body
    //
    [HideInInspector]
    public iGUIContainer itemPackContainer; //iGUIContainer
    [HideInInspector]
    public iGUIImage itemIconImage; //iGUIImage
    [HideInInspector]
    public iGUILabel itemNameLabel; //iGUILabel
    [HideInInspector]
    public iGUIContainer itemButtonsGizmo; //iGUIContainer

    private static iGUISmartPrefab_ItemPackObject instance;

    void Awake() 
    { 
        instance = this;
    }
             
    public static iGUISmartPrefab_ItemPackObject getInstance() 
    { 
        return instance;
    } 

    protected override void Init()
    {
        var buyButton = SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>.Create(itemPackContainer);
        buyButton.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(itemButtonsGizmo, buyButton.GuiElement));
    }
}
