/*
 * Quest-complete popup showing a description, a reward drawn by RewardGUIHelper into
 * questCompleteRewardGizmo, and a share button whose caption and shiner depend on SetStyle.
 * Showing it plays the EpicWinPopup sound. Hiding it empties the reward gizmo so the next reward
 * starts fresh. The cross button raises Dismissed, and the share button raises only
 * ShareButtonClicked.
 */
using System;
using UnityEngine;

public class iGUISmartPrefab_QuestCompletePopup : SmartObjectBase, iGUI.IDismissableDialog
{
    private const int _distanceBetweenButtons = 7;
#pragma warning disable 0108
    [HideInInspector] public iGUI.iGUIPanel questCompletePopup;
    [HideInInspector] public iGUI.iGUIButton questCompleteShareButton;
    [HideInInspector] public iGUI.iGUIButton questCompleteCrossButton;
    [HideInInspector] public iGUI.iGUILabel questCompleteDescriptionLabel;
    [HideInInspector] public iGUI.iGUIContainer questCompleteRewardGizmo;
    [HideInInspector] public iGUI.iGUIContainer buttonBigBlueContainer;
    [HideInInspector] public iGUI.iGUILabel shareButtonLabel;
    [HideInInspector] public iGUI.iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector] public iGUI.iGUIImage imageReward;
    [HideInInspector] public iGUI.iGUIImage imageShiner;
#pragma warning restore 0108

    public event Action<iGUI.IDismissableDialog> ShareButtonClicked;
    public event Action<iGUI.IDismissableDialog> Dismissed;
    
    public iGUI.iGUIElement GetRootElement()
    {
        return questCompletePopup;
    }

    public void OnShow()
    {                 
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.EpicWinPopup);
    }

    public void OnHide()
    {
        // Clears the reward elements added by SetReward so they do not pile up across shows.
        questCompleteRewardGizmo.removeAll();
    }

    protected override void Init()
    {      
        iGUIButtonActionWrapper.WrapButtonClickCallback( questCompleteCrossButton, OnCrossButtonClick );
        iGUIButtonActionWrapper.WrapButtonClickCallback(questCompleteShareButton, OnShareButtonClick);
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
    /// Does not raise Dismissed. The subscriber decides whether the popup closes.
    /// </summary>
    private void OnShareButtonClick(iGUI.iGUIElement caller)
    {
        if (ShareButtonClicked != null)
        {
            ShareButtonClicked(this);
        }
        
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }  

    private void SetDescriptionText(string message)
    {
        questCompleteDescriptionLabel.label.text = message;
    }

    private void SetReward(SocialFishing.Catalog.Reward reward)
    {
        // Drawing the reward is delegated to RewardGUIHelper, which is given the popup panel and
        // the gizmo container.
        SocialFishing.Common.RewardGUIHelper.SetReward(reward, questCompletePopup, questCompleteRewardGizmo);
    }

    public void SetQuestInfo(string description, SocialFishing.Catalog.Reward reward)
    {
        SetDescriptionText(description);
        SetReward(reward);
    }
    
    public void SetStyle(string screenTitle, string buttonLabel, bool isButtonSharePlus1)
    {
        questCompletePopup.label.text = screenTitle;

        // The "+1" variant appends " +1", shows the shiner image and narrows the label to width
        // 0.8. The other variant restores width 1, so each call fully sets these three properties.
        if (isButtonSharePlus1)
        {
            shareButtonLabel.label.text = buttonLabel + " +1";
            imageShiner.enabled = true;
            shareButtonLabel.setWidth(0.8f);
        }
        else
        {
            shareButtonLabel.label.text = buttonLabel;
            imageShiner.enabled = false;
            shareButtonLabel.setWidth(1f);
        }
    }
}
