/*
 * Raises Clicked with itself as sender whenever its button is clicked. The call is skipped when
 * the event has no subscribers.
 */
using iGUI;
using UnityEngine;

public class iGUISmartPrefab_PinRedObject : SmartObjectBase {
	
	[HideInInspector]
	public iGUIImage IconImage;
	
	[HideInInspector]
	public iGUIButton buttonToClick;

    public event SmartObjectEventHandler Clicked;

    protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(buttonToClick, icon_Click);
	}

    private void icon_Click(iGUIElement caller)
    {
        if (Clicked != null)
            Clicked(this);
    }
}
