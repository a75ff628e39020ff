/*
 * Shows a popup for a completed item collection. Init wraps the cross and share buttons, the
 * dialog owner then registers dismiss and share handlers, and SetItemCollection fills in the
 * quoted title and the reward area. OnShow plays the epic-win sound and OnHide does nothing. Init
 * has to run before either Add...Callback method, because both use the wrappers it creates.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Common;

#pragma warning disable 114

public class iGUISmartPrefab_ItemCollectionCompletePopup : SmartObjectBase, IDialog
{
    //
    //Prefab body
    //
    [HideInInspector]
    public iGUIPanel itemCollectionPopup; //iGUIPanel
    [HideInInspector]
    public iGUILabel itemCollectionLabel; //iGUILabel
    [HideInInspector]
    public iGUIButton itemCollectionCrossButton; //iGUIButton
    [HideInInspector]
    public iGUIContainer _buttonCrossWhiteObjectContainer; //iGUIContainer
    [HideInInspector]
    public iGUIButton itemCollectionShareButton; //iGUIButton
    [HideInInspector]
    public iGUIContainer rewardContainer; //iGUIContainer


    /// <summary>
    /// Both wrappers are created in Init and are null until then.
    /// </summary>
    private iGUIButtonActionWrapper crossButtonWrapper;
    private iGUIButtonActionWrapper shareButtonWrapper;

    protected override void Init()
    {
        crossButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(itemCollectionCrossButton);
        shareButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(itemCollectionShareButton);
    }

    public iGUIElement GetRootElement()
    {
        return itemCollectionPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.EpicWinPopup);
        
    }

    public void OnHide()
    {

    }

    /// <summary>
    /// Registers the caller's handler on the cross button and adds a separate callback that plays
    /// the click sound, so the caller needs no audio code of its own.
    /// </summary>
    public void AddDismissTapCallback(iGUIEventCallback callback)
    {
        crossButtonWrapper.SetClickCallback(callback);
        crossButtonWrapper.AddClickCallback(() => {PlaySound();});

    }

    public void AddShareTapCallback(iGUIEventCallback callback)
    {
        shareButtonWrapper.SetClickCallback(callback);
        shareButtonWrapper.AddClickCallback(() => {PlaySound();});
    }

    private void PlaySound()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    

    public void SetItemCollection(LootsCollection collection)
    {
        
        // Wraps the title in double quotes, so a title of Rods is shown as "Rods".
        this.itemCollectionLabel.label.text = "\"" + collection.XmlModel.Title + "\"";
        SetReward(collection.Reward);
    }
    
    private void SetReward(Reward reward)
    {
        RewardGUIHelper.SetReward(reward, this.itemCollectionPopup, rewardContainer);
    }
    
}
