/*
 * Shows one message row with text, plus accept and cross buttons whose actions SetMessage
 * supplies. The static instance is whichever cell ran Awake last, so with several cells it refers
 * to only one of them.
 */
using System;
using UnityEngine;
using iGUI;

[AddComponentMenu("Smart/Popup/MessageCellObject")]
public class iGUISmartPrefab_MessageCellObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIPanel messageCell;
    [HideInInspector]
    public iGUIButton AcceptButton;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIImage itemIconImage;
    [HideInInspector]
    public iGUIImage senderPortraitImage;
    [HideInInspector]
    public iGUILabel requestLabel;

    private static iGUISmartPrefab_MessageCellObject instance;

    private Action m_accept;
    private Action m_decline;

    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_MessageCellObject getInstance()
    {
        return instance;
    }

    /// <summary>
    /// The accept button takes the message, the cross throws it away.
    /// </summary>
    protected override void Init()
    {
        // The lambdas read m_accept and m_decline at click time, so SetMessage can run after Init
        // and a later call replaces the actions.
        iGUIButtonActionWrapper.WrapButtonClickCallback(AcceptButton, caller => m_accept());
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, caller => m_decline());
    }

    public void SetMessage(string text, Action accept, Action decline)
    {
        requestLabel.label.text = text;
        m_accept = accept;
        m_decline = decline;
    }
}
