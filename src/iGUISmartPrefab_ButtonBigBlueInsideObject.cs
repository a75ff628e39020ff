using UnityEngine;
using iGUI;

/// <summary>
/// Big blue text button (share and tutorial section buttons); callers may set ButtonLabel directly.
/// </summary>
public class iGUISmartPrefab_ButtonBigBlueInsideObject : TextSmartButtonBase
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
