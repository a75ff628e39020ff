/*
 * Shows a scrolling list of message cells, each added by AddMessage with its own accept and
 * decline actions. Clicking the cross raises Dismissed and then plays the click sound. OnShow
 * plays the popup sound.
 */
using System;
using UnityEngine;
using iGUI;

[AddComponentMenu("Smart/Popup/MessagesPopup")]
public class iGUISmartPrefab_MessagesPopup : SmartObjectBase, IDismissableDialog
{
    [HideInInspector]
    public iGUIButton messagesCrossButton;
    [HideInInspector]
    public iGUIContainer messagesPopup;
    [HideInInspector]
    public iGUIScrollView messagesSV;

    private static iGUISmartPrefab_MessagesPopup instance;

    public event Action<IDismissableDialog> Dismissed;

    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_MessagesPopup getInstance()
    {
        return instance;
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(messagesCrossButton, OnCrossButtonClick);
    }

    public iGUIElement GetRootElement()
    {
        return messagesPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
    }

    public void OnHide()
    {
    }

    /// <summary>
    /// Adds a message cell; its accept or cross button answers it and takes the cell away.
    /// </summary>
    public void AddMessage(string text, Action accept, Action decline)
    {
        var cell = SmartPrefab<iGUISmartPrefab_MessageCellObject>.Create(messagesSV);
        // Both wrapped actions remove the cell from the scroll view before running the caller's
        // action, so an answered cell is gone even if that action throws.
        cell.Script.SetMessage(text, () => { cell.GuiElement.RemoveFromParent(); accept(); }, () => { cell.GuiElement.RemoveFromParent(); decline(); });
    }

    /// <summary>
    /// The cross closes the popup; messages not answered stay.
    /// </summary>
    public void OnCrossButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
            Dismissed(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
