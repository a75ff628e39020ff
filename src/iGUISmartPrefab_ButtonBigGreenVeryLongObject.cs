using UnityEngine;
using iGUI;

/// <summary>
/// Very long green text button for an action that can be taken (go fishing).
/// </summary>
public class iGUISmartPrefab_ButtonBigGreenVeryLongObject : TextSmartButtonBase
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
