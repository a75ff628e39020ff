/*
 * Popup announcing a newly bought lake: SetValues fills its title, a text naming the lake and a
 * fixed image. Each of its two buttons plays a click sound, then either raises ShareButtonClicked
 * or dismisses the popup. Dismissal raises Dismissed first and only then detaches the root panel
 * from its parent container, so listeners run while the panel is still attached.
 */
using UnityEngine;
using iGUI;
using System;
using SocialFishing;
using SocialFishing.Catalog;

public class iGUISmartPrefab_NewLakeBoughtPopup : SmartObjectBase, IDialog  ,IDismissableDialog {

	[HideInInspector]
	public iGUIPanel newLakeBoughtPopup;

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

    public event Action<IDismissableDialog> ShareButtonClicked;
	public event Action<IDismissableDialog> Dismissed;
    
    public iGUIElement GetRootElement() {
        return this.newLakeBoughtPopup;
    }

	public void OnShow()
	{
	}

	public void OnHide()
	{
    }

    void crossButton_Click(iGUIElement caller)
    {
        GameObjectGameSingleton <AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        Dismiss();
    }

    void shareButton_Click(iGUIElement caller)
	{
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        if (ShareButtonClicked != null) {
            ShareButtonClicked(this);
        }
    }

    /// <summary>
    /// The click handlers are attached only here, after the base initialisation, so the buttons
    /// reach them only once Init has run.
    /// </summary>
    protected override void Init(){
        base.Init();
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, crossButton_Click);
        iGUIButtonActionWrapper.WrapButtonClickCallback(shareButton, shareButton_Click);
    }

    protected void OnDismiss() {
        if (Dismissed != null) {
            Dismissed(this);
        }
    }

    public void Dismiss() {
        OnDismiss();
        var root = GetRootElement();
        root.GetParentContainer().removeElement(root);
    }

   public void SetValues(Lake lake)
    {
        this.newLakeBoughtPopup.label.text = Localization.Translate("IDS_POPUP_NEW_LAKE_TITLE");
        // The lake's name from its XML model is passed as the argument to the translated text.
        this.labelInfoText.label.text = Localization.Translate("IDS_POPUP_NEW_LAKE_TEXT", lake.XmlModel.Name);
        this.imageProxy.LoadImageFromResources("image_lake_bought", iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
    }
}
