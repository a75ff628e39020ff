/*
 * Shows a rating prompt with rate, later and never buttons and a close cross. Init wires the four
 * buttons and sets the title, description, icon and button labels once, using localized text;
 * OnShow adds nothing further. Each choice button raises its own event and then Dismissed, while
 * the cross raises only Dismissed, so a Dismissed listener hears of every close, after any choice
 * event. Every click ends with the button sound.
 */
using iGUI;
using UnityEngine;
using SocialFishing;
using SocialFishing.Catalog.XMLModel;
using System;

public class iGUISmartPrefab_RatePopup : SmartObjectBase, IDialog, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel ratePopup;
    [HideInInspector]
    public iGUIButton neverButton;
    [HideInInspector]
    public iGUILabel neverButtonLabel;
    [HideInInspector]
    public iGUIButton laterButton;
    [HideInInspector]
    public iGUILabel laterButtonLabel;
    [HideInInspector]
    public iGUIButton rateButton;
    [HideInInspector]
    public iGUILabel rateButtonLabel;
    [HideInInspector]
    public iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUILabel labelInfoText;
    [HideInInspector]
    public iGUIContainer objBadResultObjectContainer;
    [HideInInspector]
    public iGUIImageProxy ImageProxy;
    [HideInInspector]
    public iGUIImage bgImage;

    public iGUIElement GetRootElement()
    {
        return ratePopup;
    }

    /// <summary>
    /// Raised by every button, after the choice event when there is one.
    /// </summary>
    public event Action<IDismissableDialog> Dismissed;

    public event Action<IDismissableDialog> RateClicked;

    public event Action<IDismissableDialog> LaterClicked;

    public event Action<IDismissableDialog> NeverClicked;

    public void OnShow()
    {
        InitOnShow();
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(rateButton, OnRateButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(laterButton, OnLaterButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(neverButton, OnNeverButtonClick);

        SetTitle(Localization.Translate("IDS_RATE_TITLE"));
        SetDescription(Localization.Translate("IDS_RATE_DESCRIPTION"));

        // The string overload wraps this path in an Asset before loading it.
        SetIcon("PicturesQuestDialogs/quest_motivate");

        rateButtonLabel.label.text = Localization.Translate("IDS_RATE_BUTTON_RATE");
        laterButtonLabel.label.text = Localization.Translate("IDS_RATE_BUTTON_LATER");
        neverButtonLabel.label.text = Localization.Translate("IDS_RATE_BUTTON_NEVER");
    }

    private void InitOnShow()
    {
    }

    private void OnCrossButtonClick(iGUIElement caller)
    {
        // Each event is raised only when it has subscribers, so an event with no subscribers is
        // skipped instead of throwing.
        if (Dismissed != null)
            Dismissed(this);

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnRateButtonClick(iGUIElement caller)
    {
        // The choice is raised first and Dismissed second, so choice handlers run before dismissal
        // handlers.
        if (RateClicked != null)
            RateClicked(this);
        if (Dismissed != null)
            Dismissed(this);

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnLaterButtonClick(iGUIElement caller)
    {
        if (LaterClicked != null)
            LaterClicked(this);
        if (Dismissed != null)
            Dismissed(this);

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnNeverButtonClick(iGUIElement caller)
    {
        if (NeverClicked != null)
            NeverClicked(this);
        if (Dismissed != null)
            Dismissed(this);

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void SetTitle(string title)
    {
        ratePopup.label.text = title;
    }

    private void SetDescription(string description)
    {
        labelInfoText.label.text = description;
    }

    /// <summary>
    /// Loads the icon centered and without scaling, the same way as the string overload.
    /// </summary>
    private void SetIcon(Asset asset)
    {
        ImageProxy.LoadImageFromAsset(asset,
            iGUIImageProxy.AnchorPosition.Center,
            iGUIImageProxy.ScaleMode.NoScale);
    }

    private void SetIcon(string icon)
    {
        // Only Path is set on the new Asset before it is loaded in the same way as the Asset
        // overload.
        var asset = new Asset();
        asset.Path = icon;

        ImageProxy.LoadImageFromAsset(asset,
            iGUIImageProxy.AnchorPosition.Center,
            iGUIImageProxy.ScaleMode.NoScale);
    }
}
