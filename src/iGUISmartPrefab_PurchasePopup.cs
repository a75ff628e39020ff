/*
 * Purchase information dialog showing an icon loaded from resources, a count such as "3x", a
 * description and a continue button. The cross button raises Dismissed. The continue button raises
 * only ContinueButtonClicked and leaves closing the dialog to the subscriber. Showing the dialog
 * plays OnShowSound.
 */
using System;
using UnityEngine;

public class iGUISmartPrefab_PurchasePopup : SmartObjectBase, iGUI.IDialog
{

    [HideInInspector] public iGUI.iGUIPanel purchasePopup;
    [HideInInspector] public iGUI.iGUIContainer buttonBigBlueContainer;
    [HideInInspector] public iGUI.iGUIButton continueButton;
    [HideInInspector] public iGUI.iGUILabel continueButtonLabel;
    [HideInInspector] public iGUI.iGUIButton crossButton;
    [HideInInspector] public iGUI.iGUILabel labelInfoText;
    [HideInInspector] public iGUIImageProxy ImageProxy;
    [HideInInspector] public iGUI.iGUILabel labelCount;
    /// <summary>
    /// Public, but Init assigns OtherPopups to it. Any value set before Init runs is replaced.
    /// </summary>
    public AudioManager.Effects OnShowSound;

    public event Action<iGUI.IDialog> Dismissed;
    public event Action<iGUI.IDialog> ContinueButtonClicked;
 
    public iGUI.iGUIElement GetRootElement()
    {
        return purchasePopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(OnShowSound);
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(continueButton, OnButtonClick);
        OnShowSound = AudioManager.Effects.OtherPopups;
        // The default title comes from localization. SetTitle can replace it afterwards.
        purchasePopup.label.text = SocialFishing.Localization.Translate("IDS_DIALOG_PURCHASE_INFORMATION_TITLE");
    }

    private void OnCrossButtonClick(iGUI.iGUIElement caller)
    {
        if(Dismissed != null)
        {
            Dismissed(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    /// <summary>
    /// Does not raise Dismissed, unlike the cross button.
    /// </summary>
    private void OnButtonClick(iGUI.iGUIElement caller)
    {
        if (ContinueButtonClicked != null)
        {
            ContinueButtonClicked(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(string title)
    {
        purchasePopup.label.text = title;
    }

    public void SetCount(int count)
    {
        // The count is followed by "x". For example, 3 becomes "3x".
        labelCount.label.text = count.ToString() + "x";
    }

    public void SetDescription(string description)
    {
        labelInfoText.label.text = description;
    }

    public void SetIcon(string resourceName)
    {
        // The image proxy is enabled before the resource is loaded into it.
        ImageProxy.enabled = true;
        ImageProxy.LoadImageFromResources(resourceName);
    }

    public void SetButtonLable(string label)
    {
        continueButtonLabel.label.text = label;
    }
}
