using UnityEngine;
using iGUI;

/// <summary>
/// Big text button; the warning popup and fishing result screens lay several out in a row.
/// </summary>
public class iGUISmartPrefab_ButtonBigObject : TextSmartButtonBase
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
