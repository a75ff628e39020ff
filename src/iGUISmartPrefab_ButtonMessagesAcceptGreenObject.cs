/*
 * Green accept button for messages. GetRootElement returns its container as the root element, and
 * SetText replaces the label text with the given string.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonMessagesAcceptGreenObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIImage skipButtonImage;
    [HideInInspector]
    public iGUIContainer buttonMessagesGreenObjectContainer;
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    public iGUIElement GetRootElement()
    {
        return buttonMessagesGreenObjectContainer;
    }

    public void SetText(string text)
    {
        ButtonLabel.label.text = text;
    }
}
