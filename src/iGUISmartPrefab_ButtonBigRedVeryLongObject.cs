using UnityEngine;
using iGUI;

/// <summary>
/// Very long red text button for a locked action; its click shows why.
/// </summary>
public class iGUISmartPrefab_ButtonBigRedVeryLongObject : TextSmartButtonBase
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
