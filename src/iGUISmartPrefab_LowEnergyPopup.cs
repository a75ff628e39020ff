/*
 * Builds a low-energy popup that, in Start, wires the cross button and places two item objects in
 * the panel at rectangles that GUIHelper computes from itemGizmo. The static instance is whichever
 * copy ran Awake last.
 */
using UnityEngine;
using iGUI;

[AddComponentMenu("Smart/Popup/LowEnergyPopup")]
public class iGUISmartPrefab_LowEnergyPopup : MonoBehaviour
{
    [HideInInspector]
    public iGUIPanel energyLowPopup;
    [HideInInspector]
    public iGUIContainer itemGizmo;
    [HideInInspector]
    public iGUIButton energyLowCrossButton;

    private static iGUISmartPrefab_LowEnergyPopup instance;

    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_LowEnergyPopup getInstance()
    {
        return instance;
    }

    public void Start()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(energyLowCrossButton, OnCrossButtonClick);

        SmartPrefab<iGUISmartPrefab_ItemObject> itemObjectLeft =
                    SmartPrefab<iGUISmartPrefab_ItemObject>.Create(energyLowPopup);
        SmartPrefab<iGUISmartPrefab_ItemObject> itemObjectRight =
                    SmartPrefab<iGUISmartPrefab_ItemObject>.Create(energyLowPopup);

        // The left item's element is passed in for layout. The first rectangle goes to the left
        // item and the second to the right item.
        Rect[] itemPositions = GUIHelper.GetPositionFromGizmo(itemGizmo, itemObjectLeft.GuiElement, 2, 10.0f, true);

        itemObjectLeft.GuiElement.setPositionAndSize(itemPositions[0]);
        itemObjectRight.GuiElement.setPositionAndSize(itemPositions[1]);
    }

    public void OnCrossButtonClick(iGUIElement caller)
    {
    }
}
