/*
 * Shows one client slot, either waiting with a progress icon or ready with a portrait that can be
 * clicked. SetWaitingClient and SetReadyClient switch between the two states, and each resets
 * clickCallback so the slot only carries the handler for its current state. IsClientReady tells
 * callers which state is active, and Init starts every slot waiting at 0.
 */
using System;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ClientObject : SmartObjectBase, IDialog
{
    [HideInInspector]
    public iGUIPanel clientContainer;
    [HideInInspector]
    public iGUIImageProxy imagePortrait;
    [HideInInspector]
    public iGUIImage imagePorogress;
    [HideInInspector]
    public iGUIContainer imageSatin;
    [HideInInspector]
    public iGUIButton Button;

    public bool IsClientReady = false;

    public enum ClientProgressValues
    {
        PR_0,
        PR_25,
        PR_50,
        PR_75,
        PR_100
    }

    /// <summary>
    /// Indexed by (int)ClientProgressValues, so the array order must match the enum order, from
    /// PR_0 at 0 to PR_100 at 4.
    /// </summary>
    private String[] _progressIcons = new String[] 
    {
        "object_quest_progress_0",
        "object_quest_progress_25",
        "object_quest_progress_50",
        "object_quest_progress_75",
        "object_quest_progress_100"
    };

    private int m_qcCount = 0;


    private event Action clickCallback;

    #region IDialog_interface_members
    public iGUIElement GetRootElement()
    {
        return clientContainer;
    }

    #endregion

    #region IDialog_interface_methods
    public void OnShow()
    {
    }

    public void OnHide()
    {
    }
    #endregion

    #region iGUIPrefabBase
    protected override void Init()
    {
        SetWaitingClient( ClientProgressValues.PR_0 );
        iGUIButtonActionWrapper.WrapButtonClickCallback(Button, OnButtonClick);
    }
    #endregion

    private void OnButtonClick(iGUIElement caller)
    {
        if (clickCallback != null)
        {
            clickCallback();
        }
    }

    public void SetProgress( ClientProgressValues progress )
    {
        imagePorogress.enabled = true;
        // If Resources.Load returns nothing of type Texture2D, the as cast gives null and the
        // image is left empty.
        imagePorogress.image = Resources.Load( _progressIcons[(int)progress], typeof(Texture2D) ) as Texture2D;
    }

    public void SetReadyClient( Asset picture, Action clicked )
    {
        imagePorogress.enabled = false;
        SetPicture(picture);

        // Clearing before adding leaves exactly one handler, the clicked action, even if the slot
        // was already ready.
        clickCallback = null;
        clickCallback += clicked;

        IsClientReady = true;
    }

    public void SetWaitingClient( ClientProgressValues progress )
    {
        HidePicture();

        SetProgress( progress );

        // A waiting slot ignores clicks, because OnButtonClick invokes only a non-null callback.
        clickCallback = null;

        IsClientReady = false;
    }

    public void ReleaseButtonClickCallback()
    {
        clickCallback = null;
    }

    private void SetPicture( Asset picture )
    {
        imagePortrait.enabled = true;
        imagePortrait.LoadImageFromAsset( picture, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale );
    }

    private void HidePicture()
    {
        imagePortrait.enabled = false;
    }
}
