/*
 * Shows a warning message with a configurable row of buttons. SetButtonsCount must be called
 * before SetButton, because it allocates the button and action arrays that SetButton indexes. A
 * click raises ButtonClicked with the button's index, then runs that button's optional action,
 * then plays a click sound. SetTextMessage grows the popup vertically when the text needs more
 * than one base line of height.
 */
using UnityEngine;
using iGUI;
using System;

public class iGUISmartPrefab_WarningPopup : SmartObjectBase, IDialog, IDismissableDialog
{
    /// <summary>
    /// Label height that fits in the popup's default layout. Only the excess over this is added to
    /// the popup height.
    /// </summary>
    private const int _baseLabelHeight = 23;
    
    public delegate void ButtonClickedDelegate(SmartObjectBase sender, int buttonIndex);

    [HideInInspector]
    public iGUIPanel warningPopup;
    [HideInInspector]
    public iGUILabel warningTextLabel;
    [HideInInspector]
    public iGUIContainer warningButtonGizmo;
    
    /// <summary>
    /// Static, so it is shared by every instance, and each Init overwrites it with that popup's
    /// width.
    /// </summary>
    private static float _originalWidth;
    
    public event Action<IDismissableDialog> Dismissed;
    public event ButtonClickedDelegate ButtonClicked;

    private SmartPrefab<iGUISmartPrefab_ButtonBigObject>[] buttons;
    private Action[] buttonActions;

    public iGUIElement GetRootElement()
    {
        return warningPopup;
    }

    protected override void Init()
    {
        _originalWidth = warningPopup.getAbsoluteRect().width;    
    }

    public void OnShow()
    {
        if (GameObjectGameSingleton<AudioManager>.GetInstance() != null)
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound( AudioManager.Effects.WarningPopup );
        }    
    }

    public void OnHide()
    {
       
    }

    /// <summary>
    /// refreshRect updates the label's height for the new text before the comparison. A 50-high
    /// label adds 27 to the popup height.
    /// </summary>
    public void SetTextMessage(string message)
    {
        warningTextLabel.label.text = message;
        warningTextLabel.refreshRect();
        
        if(warningTextLabel.rect.height > _baseLabelHeight)
        {
            warningPopup.setHeight(warningPopup.rect.height + warningTextLabel.rect.height - _baseLabelHeight);
        }
    }

    /// <summary>
    /// Buttons from an earlier call are removed, and all actions are reset. The width fits the
    /// buttons but never shrinks below the width recorded in Init: 3 buttons need 126*3+30 = 408.
    /// </summary>
    public void SetButtonsCount(int buttonsCount)
    {
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                button.GuiElement.RemoveFromParent();
            }
        }

        buttons = new SmartPrefab<iGUISmartPrefab_ButtonBigObject>[buttonsCount];
        buttonActions = new Action[buttonsCount];

        var pos = warningPopup.positionAndSize;
        pos.width = Math.Max(_originalWidth,126 * buttonsCount + 30);
        warningPopup.setPositionAndSize(pos);

        for (int i = 0; i < buttonsCount; i++)
        {
            SmartPrefab<iGUISmartPrefab_ButtonBigObject> btn = SmartPrefab<iGUISmartPrefab_ButtonBigObject>.Create(warningPopup);
            btn.GuiElement.setWidth(121);
            // Each button takes slot i of buttonsCount slots laid out along the gizmo with a
            // spacing of 5.
            btn.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(warningButtonGizmo, btn.GuiElement, buttonsCount, 5, true)[i]);
            
            btn.Script.Clicked += button_Click;

            buttons[i] = btn;
            buttonActions[i] = null;
        }
    }

    public void SetButton(int buttonNumber, string buttonText)
    {
        SetButton(buttonNumber, buttonText, null);
    }

    /// <summary>
    /// buttonNumber must be below the count given to the last SetButtonsCount, or the array index
    /// fails.
    /// </summary>
    public void SetButton(int buttonNumber, string buttonText, Action buttonAction)
    {
        buttons[buttonNumber].Script.SetLabel(buttonText);
        buttonActions[buttonNumber] = buttonAction;
    }

    /// <summary>
    /// The index is found by matching the sender against each button's script, so ButtonClicked
    /// listeners get the same number that SetButton used.
    /// </summary>
    private void button_Click(SmartObjectBase sender)
    {
        var index = Array.FindIndex(buttons, x => x.Script == sender);

        if (ButtonClicked != null)
        {
            ButtonClicked(this, index);
        }

        if (buttonActions[index] != null)
        {
            buttonActions[index]();
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
