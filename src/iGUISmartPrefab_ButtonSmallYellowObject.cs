/*
 * Small yellow text button; BindComponents gives its button and ButtonLabel to
 * TextSmartButtonBase, and this.button selects the field over the same-named parameter.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonSmallYellowObject : TextSmartButtonBase
{
    [HideInInspector]
    public iGUIButton button;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    protected override void BindComponents(out iGUIButton button, out iGUILabel textLabel)
    {
        button = this.button;
        textLabel = ButtonLabel;
    }
}
