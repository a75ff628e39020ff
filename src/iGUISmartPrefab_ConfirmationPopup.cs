/*
 * Shows a confirmation dialog with a title, a description, an optional icon and custom button
 * labels, and reports the player's choice through two events. The cross and cancel buttons both
 * raise Dismissed, and the action button raises ActionClicked. Each handler plays the click sound
 * after raising its event. The popup height is measured once in Init, so SetDescription can grow
 * the popup from that base.
 */
using System;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

public class iGUISmartPrefab_ConfirmationPopup : SmartObjectBase, IDialog
{
    [HideInInspector]
    public iGUIPanel confirmationPopup;
    [HideInInspector]
    public iGUIButton actionButton;
    [HideInInspector]
    public iGUILabel actionButtonLabel;
    [HideInInspector]
    public iGUIButton cancelButton;
    [HideInInspector]
    public iGUILabel cancelButtonLabel;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUILabel labelInfoText;
    [HideInInspector]
    public iGUIContainer imageContainer;
    [HideInInspector]
    public iGUIImageProxy ImageProxy;
    [HideInInspector]
    public iGUIImage bgImage;
    [HideInInspector]
    public iGUIContainer buttonsContainer;

    private float m_defaultPopupHeight;

    #region PUBLIC_API

    public event Action<IDialog> Dismissed;
    public event Action<IDialog> ActionClicked;

    #endregion

    #region IDialog_interface_members

    public iGUIElement GetRootElement()
    {
        return confirmationPopup;
    }

    #endregion

    #region IDialog_interface_methods
    public void OnShow()
    {
        InitOnShow();
    }

    public void OnHide()
    {

    }
    #endregion

    #region iGUIPrefabBase
    protected override void Init()
    {
        
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(cancelButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(actionButton, OnButtonClick);

        // Captured before any description is set, so later resizes start from the layout height.
        m_defaultPopupHeight = confirmationPopup.rect.height;
    }
    #endregion
    
    private void InitOnShow()
    {

    }

    private void Update()
    {
    }

    private void OnCrossButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
        AudioManager.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnButtonClick(iGUIElement caller)
    {
        if (ActionClicked != null)
        {
            ActionClicked(this);
        }

        AudioManager.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(string title)
    {
        confirmationPopup.label.text = title;
    }

    public void SetDescription(string description)
    {
        labelInfoText.label.text = description;
        // The label rect is refreshed for the new text before its height is read below.
        labelInfoText.refreshRect();

        // Height is the base plus the label height, capped at MaxDialogHeight; e.g. base 200 and
        // label 150 under a cap of 300 give 300. Starting from the stored base keeps repeated
        // calls from stacking.
        confirmationPopup.setHeight(Math.Min(GUIConstants.MaxDialogHeight(), m_defaultPopupHeight + labelInfoText.rect.height));
    }

    public void SetIcon(Texture2D avatarTexture)
    {
        // A null texture hides the icon area instead of showing an empty image.
        if (avatarTexture == null)
        {
            ImageProxy.enabled = false;
            return;
        }

        ImageProxy.enabled = true;
        ImageProxy.SetImageFromTexture(avatarTexture, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.StretchToFill);
    }

    public void SetIcon( string url )
    {
        ImageProxy.enabled = true;
        // The proxy is shown at once, and the last callback given to LoadImageFromURL hides it
        // again whenever the loader invokes it.
        ImageProxy.LoadImageFromURL( url, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.StretchToFill, null, () => {
            ImageProxy.enabled = false;
        });
    }

    public void SetCancelButtonLable(string label)
    {
        cancelButtonLabel.label.text = label;
    }

    public void SetActionButtonLable(string label)
    {
        actionButtonLabel.label.text = label;
    }
}
