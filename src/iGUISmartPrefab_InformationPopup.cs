/*
 * Information popup dialog with a title, a description, an icon, a continue button and a cross
 * button. Init wires both buttons and records the popup and description heights as a baseline.
 * SetDescription later grows the popup by however much the new text exceeds that baseline. The
 * cross button raises Dismissed and the continue button raises ContinueButtonClicked, each
 * followed by a click sound. OnShow plays OnShowSound. SetStyle toggles the shiner reward shown on
 * the continue button.
 */
using UnityEngine;
using System;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_InformationPopup : SmartObjectBase, IDialog, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel informationPopup;
    [HideInInspector]
    public iGUIContainer buttonBigBlueContainer;
    [HideInInspector]
    public iGUIButton continueButton;
    [HideInInspector]
    public iGUILabel continueButtonLabel;
    [HideInInspector]
    public iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUILabel labelInfoText;
    [HideInInspector]
    public iGUILabel shinersButtonLabel;
    [HideInInspector]
    public iGUIContainer objBadResultObjectContainer;
    [HideInInspector]
    public iGUIImage bgImage;
    [HideInInspector]
    public iGUIImageProxy ImageProxy;
    [HideInInspector]
    public iGUIImage imageShiner;

    /// <summary>
    /// These heights are captured in Init from the layout as first built. SetDescription measures
    /// against them.
    /// </summary>
    private float m_baseDescriptionHeight;
    private float m_defaultPopupHeight;
    public AudioManager.Effects OnShowSound;

    public event Action<IDismissableDialog> Dismissed;
    public event Action<IDismissableDialog> ContinueButtonClicked;
   
    public iGUIElement GetRootElement()
    {
        return informationPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(OnShowSound);
        InitOnShow();
    }

    public void OnHide()
    {
    }

	protected override void Init()
	{
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(continueButton, OnButtonClick);

        // This replaces any value assigned to OnShowSound in the inspector.
        OnShowSound = AudioManager.Effects.OtherPopups;
        // By default the shiner reward icon and count are hidden and the button text is centred.
        SetStyle(false, 0);

        // This must run before any SetDescription call. Otherwise the baseline heights would still
        // be zero.
        m_defaultPopupHeight = informationPopup.rect.height;
        m_baseDescriptionHeight = labelInfoText.rect.height;
	}

    private void InitOnShow()
    {
    }

    private void OnCrossButtonClick(iGUIElement caller)
    {
        // Subscribers are optional. If there are none, the click only plays the sound.
        if (Dismissed != null)
        {
            Dismissed(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnButtonClick(iGUIElement caller)
    {
        if (ContinueButtonClicked != null)
        {
            ContinueButtonClicked(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(string title)
    {
        informationPopup.label.text = title;
    }

    public void SetDescription(string description)
    {
        labelInfoText.label.text = description;
        // The rect is refreshed so that its height reflects the new text before the comparison.
        labelInfoText.refreshRect();
        if (labelInfoText.rect.height > m_baseDescriptionHeight)
        {
            // For example, with a default popup height of 300, a base label height of 60 and a new
            // label height of 100, the popup becomes 340.
            informationPopup.setHeight(m_defaultPopupHeight + labelInfoText.rect.height - m_baseDescriptionHeight);
        }
        else
        {
            // Text that fits the original label size resets the popup to its default height, so
            // the popup never shrinks below that height.
            informationPopup.setHeight(m_defaultPopupHeight);
        }
    }

    public void SetIcon(Asset asset)
    {
        ImageProxy.LoadImageFromAsset(asset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
    }

    public void SetIcon(string icon)
    {
        // A bare path is wrapped in a new Asset so that it loads the same way as the Asset
        // overload.
        var asset = new Asset();
        asset.Path = icon;
        ImageProxy.LoadImageFromAsset(asset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
    }

    public void SetIconUrl(string url)
    {
        // Both load callbacks are empty, so neither success nor failure of the download is acted
        // on here.
        ImageProxy.LoadImageFromURL(url, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale, (texture) => { }, () => { });
    }

    public void SetButtonLable(string label)
    {
        continueButtonLabel.label.text = label;
    }

    public void SetStyle(bool isButtonSharePlus, int sharingShainersCountReward)
    {
        if (isButtonSharePlus)
        {
            // For example, a reward of 5 shows as "+5". The button text then moves left to leave
            // room for the shiner icon and count.
            shinersButtonLabel.label.text = "+" + sharingShainersCountReward.ToString();
            imageShiner.enabled = true;
            shinersButtonLabel.enabled = true;
            continueButtonLabel.style.alignment = TextAnchor.MiddleLeft;
        }
        else
        {
            imageShiner.enabled = false;
            shinersButtonLabel.enabled = false;
            continueButtonLabel.style.alignment = TextAnchor.MiddleCenter;
        }
    }
}
