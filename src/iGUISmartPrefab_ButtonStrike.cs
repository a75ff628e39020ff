/*
 * Drives the fishing screen's strike button. The three Switch methods each replace the label with
 * a different localized caption, and Hide and Show toggle enabled on the button and label
 * together. SetEnabled toggles their passive flag instead. Init wraps the button, so
 * AddTapCallback depends on Init having run first.
 */
using UnityEngine;
using SocialFishing;
using iGUI;

public class iGUISmartPrefab_ButtonStrike : SmartObjectBase
{
    [HideInInspector]
    public iGUIButton fisheryStrikeButton;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    iGUIButtonActionWrapper m_buttonWrapper;

    protected override void Init()
    {
        m_buttonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(fisheryStrikeButton);
    }

    public void SwitchToWaitForCastState()
    {
        ButtonLabel.label.text = Localization.Translate("IDS_FISHING_SCREEN_BUTTON_CAST");
    }

    public void SwitchToWaitForBiteState()
    {
        ButtonLabel.label.text = Localization.Translate("IDS_FISHING_SCREEN_BUTTON_PULL");
    }

    public void SwitchToFishState()
    {
        ButtonLabel.label.text = Localization.Translate("IDS_FISHING_SCREEN_BUTTON_RELEASE");
    }

    public void Hide()
    {
        fisheryStrikeButton.enabled = false;
        ButtonLabel.enabled = false;
    }

    public void Show()
    {
        fisheryStrikeButton.enabled = true;
        ButtonLabel.enabled = true;
    }

    public void AddTapCallback(iGUIEventCallback callback)
    {
        m_buttonWrapper.AddClickCallback(callback);
    }

    public void SetEnabled(bool enabled)
    {
        // passive is set to the inverse of the argument, so SetEnabled(false) makes both button
        // and label passive while leaving their enabled flag untouched.
        fisheryStrikeButton.passive = ! enabled;
        ButtonLabel.passive = ! enabled;
    }
}
