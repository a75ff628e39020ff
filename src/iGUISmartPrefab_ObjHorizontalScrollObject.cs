/*
 * Pair of left and right scroll buttons that raise LeftClicked or RightClicked, with this object
 * as sender, when pressed.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ObjHorizontalScrollObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer objHorizontalScrollObject;

    [HideInInspector]
    public iGUIButton buttonLeft;

    [HideInInspector]
    public iGUIButton buttonRight;

    public event SmartObjectEventHandler LeftClicked;
    public event SmartObjectEventHandler RightClicked;

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(buttonLeft, a => LeftClicked(this));
        iGUIButtonActionWrapper.WrapButtonClickCallback(buttonRight, a => RightClicked(this));
    }

    /// <summary>
    /// Each flag goes straight to its own button's enabled field; the two are set independently.
    /// </summary>
    public void SetButtonsActive(bool left, bool right)
    {
        buttonLeft.enabled = left;
        buttonRight.enabled = right;
    }
}
