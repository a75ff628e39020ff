/*
 * Fills and runs the result dialog for a caught item. Init translates the fixed texts and installs
 * click dispatchers on the continue and cross buttons, keeping them in fields.
 * AddDismissTapCallback then points both dispatchers at the same callback, followed by the click
 * sound, so it relies on Init having run first. SetItemParams fills in the picture, the labels and
 * an experience widget placed from the prize gizmo. Showing the dialog plays the popup sound.
 */
using iGUI;

using SocialFishing;

using UnityEngine;

using Asset = SocialFishing.Catalog.XMLModel.Asset;

/// <summary>
/// Fishing result for a caught item (loot): its picture, name, collection and the experience
/// gained, with a note when the loot container building is still missing.
/// </summary>
public class iGUISmartPrefab_FishingResultItemPopup : SmartObjectBase, IDialog
{
	#region unity editor variables

	[HideInInspector]
	public iGUIPanel fishingResultItemPopup;

	[HideInInspector]
	public iGUILabel labelItemName;

	[HideInInspector]
	public iGUILabel labelCollection;

	[HideInInspector]
	public iGUILabel labelNoLootContainer;

	[HideInInspector]
	public iGUIContainer imageCatchedItemContainer;

	[HideInInspector]
	public iGUIContainer fishingResultItemPrizeGizmo;

	[HideInInspector]
	public iGUIButton continueButton;

	[HideInInspector]
	public iGUILabel continueButtonLabel;

	[HideInInspector]
	public iGUIButton crossButton;

	#endregion

	private SmartPrefab<iGUISmartPrefab_IncomeResourceObject> m_experience;
	/// <summary>
	/// These stay null until Init runs, and AddDismissTapCallback needs both of them set.
	/// </summary>
	private iGUIButtonActionWrapper m_continueButtonWrapper;
	private iGUIButtonActionWrapper m_crossButtonWrapper;

	#region IDialog

	public iGUIElement GetRootElement()
	{
		return fishingResultItemPopup;
	}

	public void OnShow()
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
	}

	public void OnHide()
	{
	}

	#endregion

	protected override void Init()
	{
		fishingResultItemPopup.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_ITEM_TITLE");
		continueButtonLabel.label.text = Localization.Translate("IDS_CONTINUE");
		labelNoLootContainer.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_ITEM_NO_LOOT_CONTAINER");

		// A wrap with no callback keeps any click callback the button already had as its first
		// one, but the SetClickCallback in AddDismissTapCallback clears it.
		m_continueButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(continueButton);
		m_crossButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton);
	}

	#region API

	/// <summary>
	/// Call once: the picture and the experience widget are created on each call.
	/// </summary>
	public void SetItemParams(string itemName, string collectionName, bool noLootContainer, int experience, Asset asset)
	{
		iGUIImageProxy.CreateImageProxyFromAsset(asset,
		                                      imageCatchedItemContainer,
		                                      iGUIImageProxy.AnchorPosition.Center,
		                                      iGUIImageProxy.ScaleMode.NoScale);

		labelItemName.label.text = itemName;
		labelCollection.label.text = collectionName;
		// A null or empty collection name hides the label instead of leaving a blank line.
		labelCollection.enabled = !string.IsNullOrEmpty(collectionName);
		labelNoLootContainer.enabled = noLootContainer;

		m_experience = SmartPrefab<iGUISmartPrefab_IncomeResourceObject>.Create(fishingResultItemPopup);
		// For example, an experience of 25 is shown as "+25" next to the experience icon.
		m_experience.Script.SetValue("+" + experience, Currency.Experience);
		// The widget's position and size are taken from the prize gizmo and the widget itself.
		m_experience.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(fishingResultItemPrizeGizmo, m_experience.GuiElement));
	}

	/// <summary>
	/// Continue and the cross both dismiss. A second call replaces the callback; the click sound
	/// plays after it.
	/// </summary>
	public void AddDismissTapCallback(iGUIEventCallback callback)
	{
		m_continueButtonWrapper.SetClickCallback(callback);
		// PlayClickSound takes no caller, so this uses the Action overload, which wraps it in a
		// lambda.
		m_continueButtonWrapper.AddClickCallback(PlayClickSound);

		m_crossButtonWrapper.SetClickCallback(callback);
		m_crossButtonWrapper.AddClickCallback(PlayClickSound);
	}

	#endregion

	private void PlayClickSound()
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
}
