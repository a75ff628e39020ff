using System;
using UnityEngine;
using iGUI;

/// <summary>
/// Friend news popup (request, limit reached, new friend): title, text, the friend's avatar, an
/// optional shiners prize and one button. The cross dismisses; the button raises
/// ContinueButtonClicked. Both play the click sound after the listeners.
/// </summary>
public class iGUISmartPrefab_FriendPopup : SmartObjectBase, IDialog
{
    [HideInInspector]
    public iGUIPanel friendPopup;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIButton continueButton;
    [HideInInspector]
    public iGUILabel continueButtonLabel;
    [HideInInspector]
    public iGUILabel labelInfoText;
    [HideInInspector]
    public iGUIImageProxy ImageProxy;
    [HideInInspector]
    public iGUIContainer shinersPrizeContainer;
    [HideInInspector]
    public iGUILabel shinersPrizeLabel;

    private float m_baseDescriptionHeight;
    private float m_defaultPopupHeight;

    public event Action<IDialog> Dismissed;
    public event Action<IDialog> ContinueButtonClicked;

    public iGUIElement GetRootElement()
    {
        return friendPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(continueButton, OnButtonClick);

        // Baseline that SetDescription grows from, read before any description is set.
        m_defaultPopupHeight = friendPopup.rect.height;
        m_baseDescriptionHeight = labelInfoText.rect.height;
    }

    private void OnCrossButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
            Dismissed(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnButtonClick(iGUIElement caller)
    {
        if (ContinueButtonClicked != null)
            ContinueButtonClicked(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(string title)
    {
        friendPopup.label.text = title;
    }

    /// <summary>
    /// Only text taller than the layout's label grows the popup; shorter text restores the default
    /// height.
    /// </summary>
    public void SetDescription(string description)
    {
        labelInfoText.label.text = description;
        labelInfoText.refreshRect();
        friendPopup.setHeight(m_defaultPopupHeight + Math.Max(0, labelInfoText.rect.height - m_baseDescriptionHeight));
    }

    public void SetIcon(string url)
    {
        ImageProxy.LoadImageFromURL(url, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleAndCrop, null, null);
    }

    public void SetButtonLable(string label)
    {
        continueButtonLabel.label.text = label;
    }

    public void ShowShinersPrize(int shiners)
    {
        shinersPrizeLabel.label.text = "+" + shiners;
        shinersPrizeContainer.enabled = true;
    }

    public void HideShinersPrize()
    {
        shinersPrizeContainer.enabled = false;
    }
}
