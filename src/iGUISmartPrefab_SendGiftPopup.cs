/*
 * Lets the player pick a gift. SetGifts adds one button per gift to the scroll view, and clicking
 * a button hands that gift to the caller's callback. The most recently awakened instance is kept
 * statically and returned by getInstance. The cross button raises Dismissed with this popup and
 * then plays a click sound. OnShow plays the popup sound.
 */
using System;
using UnityEngine;
using iGUI;
using SocialFishing.Catalog;

public class iGUISmartPrefab_SendGiftPopup : SmartObjectBase, IDismissableDialog
{
	[HideInInspector]
	public iGUIPanel sendGiftPopup;
	[HideInInspector]
	public iGUIButton sendGiftCrossButton;
	[HideInInspector]
	public iGUIButton giftNextButton;
	[HideInInspector]
	public iGUIButton giftNextPageButton;
	[HideInInspector]
	public iGUIButton giftPrevButton;
	[HideInInspector]
	public iGUIButton giftPrevPageButton;
	[HideInInspector]
	public iGUIScrollView giftSV;
	
	private static iGUISmartPrefab_SendGiftPopup instance;
	
	public event Action<IDismissableDialog> Dismissed;

	void Awake()
	{
		instance = this;
	}
	
	public static iGUISmartPrefab_SendGiftPopup getInstance()
	{
		return instance;
	}
	
	protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(sendGiftCrossButton, OnCrossButtonClick);
	}
	
	public iGUIElement GetRootElement()
	{
		return sendGiftPopup;
	}

	public void OnShow()
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
	}

	public void OnHide()
	{
	}

	/// <summary>
	/// One button a gift, labelled with its title; a click chooses that gift.
	/// </summary>
	public void SetGifts(Gift[] gifts, Action<Gift> chosen)
	{
		foreach (Gift gift in gifts)
		{
			// Copies the loop variable so each lambda captures its own gift; under older C# rules
			// a foreach variable is shared across iterations, and every button would otherwise
			// choose the last gift.
			Gift each = gift;
			// Earlier buttons are not removed, so each call adds to what the scroll view already
			// holds.
			var button = SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(giftSV);
			button.Script.SetLabel(gift.XmlModel.Title);
			button.Script.SetClickAction(() => chosen(each));
		}
	}

	public void OnCrossButtonClick(iGUIElement caller)
	{
		// Listeners are told of the dismissal before the click sound plays.
		if (Dismissed != null)
			Dismissed(this);
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
}
