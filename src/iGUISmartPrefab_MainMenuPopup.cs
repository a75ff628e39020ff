/*
 * Sets its translated texts once in Init and wires three buttons to handlers. It acts on nothing
 * itself: buying, help and closing are left to the subscribers of its events.
 */
using System;
using UnityEngine;
using iGUI;
using SocialFishing;

/// <summary>
/// Main menu window: buy shiners, help, and the cross that closes it. Each button raises its event
/// and plays the click sound.
/// </summary>
public class iGUISmartPrefab_MainMenuPopup : SmartObjectBase, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel mainMenuPopup;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIButton buyButton;
    [HideInInspector]
    public iGUILabel buyButtonLabel;
    [HideInInspector]
    public iGUIButton helpButton;
    [HideInInspector]
    public iGUILabel helpButtonLabel;

    public event Action<IDismissableDialog> Dismissed;
    public event Action BuyClicked;
    public event Action HelpClicked;

    /// <summary>
    /// The display that opened the menu, set by it right after showing.
    /// </summary>
    public IDialogDisplay DialogDisplay { get; set; }

    public iGUIElement GetRootElement()
    {
        return mainMenuPopup;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        // The texts are translated once here, not again on each OnShow.
        mainMenuPopup.label.text = Localization.Translate("IDS_MAIN_MENU_TITLE");
        buyButtonLabel.label.text = Localization.Translate("IDS_BUTTON_GET_SHINERS");
        helpButtonLabel.label.text = Localization.Translate("IDS_MAIN_MENU_HELP");

        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, crossButton_Click);
        iGUIButtonActionWrapper.WrapButtonClickCallback(buyButton, buyButton_Click);
        iGUIButtonActionWrapper.WrapButtonClickCallback(helpButton, helpButton_Click);
    }

    private void crossButton_Click(iGUIElement caller)
    {
        // Listeners run before the click sound. With none subscribed, only the sound plays.
        if (Dismissed != null)
            Dismissed(this);
        PlayClickSound();
    }

    private void buyButton_Click(iGUIElement caller)
    {
        // The buy and help buttons do not raise Dismissed, so the menu stays open unless a
        // subscriber closes it.
        if (BuyClicked != null)
            BuyClicked();
        PlayClickSound();
    }

    private void helpButton_Click(iGUIElement caller)
    {
        if (HelpClicked != null)
            HelpClicked();
        PlayClickSound();
    }

    /// <summary>
    /// Shared by all three buttons, so every click gives the same effect.
    /// </summary>
    private void PlayClickSound()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
