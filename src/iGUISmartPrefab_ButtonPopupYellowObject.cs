/*
 * Yellow popup text button whose Button and ButtonLabel reach TextSmartButtonBase through the
 * BindComponents override.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonPopupYellowObject : TextSmartButtonBase
{
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    protected override void BindComponents(out iGUIButton button, out iGUILabel textLabel)
    {
        button = Button;
        textLabel = ButtonLabel;
    }
}
