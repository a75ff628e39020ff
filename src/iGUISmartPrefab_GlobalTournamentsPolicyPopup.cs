using System;
using iGUI;
using SocialFishing;
using UnityEngine;

/// <summary>
/// Rules the player must accept before the first global tournament: accept, decline, or the
/// cross. Each raises its event, then plays the click sound.
/// </summary>
public class iGUISmartPrefab_GlobalTournamentsPolicyPopup : SmartObjectBase, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel policyPopup;
    [HideInInspector]
    public iGUIButton acceptButton;
    [HideInInspector]
    public iGUILabel acceptButtonLabel;
    [HideInInspector]
    public iGUIButton declineButton;
    [HideInInspector]
    public iGUILabel declineButtonLabel;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUILabel labelInfoText;

    private float m_defaultPopupHeight;

    public event Action<IDismissableDialog> Dismissed;
    public event Action<IDismissableDialog> AcceptClicked;
    public event Action<IDismissableDialog> DeclineClicked;

    public iGUIElement GetRootElement()
    {
        return policyPopup;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        acceptButtonLabel.label.text = Localization.Translate("IDS_ACCEPT");
        declineButtonLabel.label.text = Localization.Translate("IDS_CANCEL");

        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, (caller) => Raise(Dismissed));
        iGUIButtonActionWrapper.WrapButtonClickCallback(acceptButton, (caller) => Raise(AcceptClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(declineButton, (caller) => Raise(DeclineClicked));

        // Height of the layout with no text, so repeated SetDescription calls don't add up.
        m_defaultPopupHeight = policyPopup.rect.height;
    }

    private void Raise(Action<IDismissableDialog> clicked)
    {
        if (clicked != null)
            clicked(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(string title)
    {
        policyPopup.label.text = title;
    }

    /// <summary>
    /// Grows the popup by the text height, capped at the dialog maximum.
    /// </summary>
    public void SetDescription(string description)
    {
        labelInfoText.label.text = description;
        labelInfoText.refreshRect();
        policyPopup.setHeight(Math.Min(GUIConstants.MaxDialogHeight(), m_defaultPopupHeight + labelInfoText.rect.height));
    }
}
