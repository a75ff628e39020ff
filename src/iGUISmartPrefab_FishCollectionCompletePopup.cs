/*
 * Shows a popup announcing that a fish collection is complete, with a Share button and a close
 * cross. Init wires both button clicks, and SetValues fills in the translated title, a message
 * built from the collection's title, and a fixed image from Resources. A cross click plays the
 * click sound and calls Dismiss, which raises Dismissed and then removes the root panel from its
 * parent container. A Share click only plays the sound and raises ShareButtonClicked with this
 * popup, so the handler decides whether to call Dismiss.
 */
using System;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing;
using UnityEngine;

/// <summary>
/// Smart prefab for collection share popup.
/// </summary>
public class iGUISmartPrefab_FishCollectionCompletePopup : SmartObjectBase, IDialog, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel fishCollectionPopup;

    [HideInInspector]
    public iGUIButton shareButton;

    [HideInInspector]
    public iGUILabel shareButtonLabel;

    [HideInInspector]
    public iGUIButton crossButton;

    [HideInInspector]
    public iGUILabel labelInfoText;

    [HideInInspector]
    public iGUIImageProxy imageProxy;

    [HideInInspector]
    public iGUIImage bgImage;

    /// <summary>
    /// Occurs when when Share button has beed clicked.
    /// </summary>
    public event Action<IDismissableDialog> ShareButtonClicked;

    /// <summary>
    /// Occurs when popup has been dismissed.
    /// Calls after hide animation is complete.
    /// </summary>
    public event Action<IDismissableDialog> Dismissed;

    #region IDialog

    public iGUIElement GetRootElement()
    {
        // The panel is also where SetValues writes the title text and what Dismiss detaches from
        // its parent.
        return this.fishCollectionPopup;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    #endregion

    #region Callbacks

    private void crossButton_Click(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        Dismiss();
    }

    private void shareButton_Click(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        // Share does not close the popup; with no subscriber the click only plays the sound.
        if (ShareButtonClicked != null)
        {
            ShareButtonClicked(this);
        }
    }

    #endregion

    protected override void Init()
    {
        base.Init();
        iGUIButtonActionWrapper.WrapButtonClickCallback(this.crossButton, crossButton_Click);
        iGUIButtonActionWrapper.WrapButtonClickCallback(this.shareButton, shareButton_Click);
    }

    protected void OnDismiss()
    {
        if (this.Dismissed != null)
        {
            this.Dismissed(this);
        }
    }

    #region IDismissableDialog

    public void Dismiss()
    {
        // Dismissed fires before the root is removed, so a listener still finds the panel inside
        // its container.
        this.OnDismiss();
        iGUIElement root = this.GetRootElement();
        root.GetParentContainer().removeElement(root);
    }

    #endregion

    #region API

    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="collection">fish collection.</param>
    public void SetValues(FishSpeciesCollection collection)
    {
        this.fishCollectionPopup.label.text = Localization.Translate("IDS_POPUP_FISH_COLLECTION_COMPLETE_TITLE");

        // collection.XmlModel.Title is the argument for the translated text, so a null collection
        // throws here after the title has already been set.
        this.labelInfoText.label.text = Localization.Translate("IDS_POPUP_FISH_COLLECTION_COMPLETE_TEXT", collection.XmlModel.Title);
        
        this.imageProxy.LoadImageFromResources("image_fish_collection_comlete",
                                               iGUIImageProxy.AnchorPosition.Center,
                                               iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
    }

    #endregion
}
