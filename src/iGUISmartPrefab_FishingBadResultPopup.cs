/*
 * Shows the popup for a failed fishing attempt, such as a lost bait, a broken line or rod, or junk
 * caught. SetResult takes a BadResultType and looks up the title, body text and icon through three
 * parallel switches, so a new enum value needs a case in each of them. Init creates click wrappers
 * for the continue and cross buttons. AddDismissTapCallback uses those wrappers, so it must be
 * called after Init; it hooks one caller-supplied callback plus the click sound onto both buttons.
 * OnShow plays the bad-result sound when the dialog appears.
 */
using iGUI;

using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;

using UnityEngine;

/// <summary>
/// Fishing bad result popup smart prefab.
/// </summary>
public class iGUISmartPrefab_FishingBadResultPopup : SmartObjectBase, IDialog
{
	/// <summary>
	/// Bad result types.
	/// </summary>
	public enum BadResultType
	{
		/// <summary>
		/// Values are explicit, so each member keeps its integer value even if the members are
		/// reordered.
		/// </summary>
		FISH_RELEASED_BAIT_LOST = 0,
		LINE_BROKEN_BAIT_LOST = 1,
		FISH_ESCAPED_BAIT_LOST = 2,
		FISH_TOO_BIG_BAIT_LOST = 3,
		ROD_BROKEN = 4,
		CRAP_COUGHT = 5
	}

	[HideInInspector]
	public iGUIPanel informationPopup;
	

	[HideInInspector]
	public iGUIContainer buttonBigBlueContainer;
	
	[HideInInspector]
	public iGUIButton continueButton;

	[HideInInspector]
	public iGUILabel continueButtonLabel;


	[HideInInspector]
	public iGUIContainer buttonCrossWhiteObjectContainer;

	[HideInInspector]
	public iGUIButton crossButton;
	

	[HideInInspector]
	public iGUILabel labelInfoText;
	
	[HideInInspector]
	public iGUIContainer objBadResultObjectContainer;
	
	[HideInInspector]
	public iGUIImage imageIcon;
	
	/// <summary>
	/// Both wrappers are created in Init and are null before it, and AddDismissTapCallback
	/// dereferences both.
	/// </summary>
	private iGUIButtonActionWrapper continueButtonWrapper;
	private iGUIButtonActionWrapper crossButtonWrapper;


	protected override void Init() 
	{
		this.continueButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.continueButton);
		this.crossButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.crossButton);
	}

	#region IDialog

	/// <summary>
	/// Gets the root element.
	/// </summary>
	/// <returns>
	/// The root <see cref="iGUIElement"/>.
	/// </returns>
	public iGUIElement GetRootElement()
	{
		return this.informationPopup;
	}

	/// <summary>
	/// Raises the show events.
	/// </summary>
	public void OnShow()
	{
		// Only showing plays a sound; hiding does nothing.
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.BadFishingResultPopup);
	}

	/// <summary>
	/// Raises the hide events.
	/// </summary>
	public void OnHide()
	{
	}

	#endregion

	#region API

	/// <summary>
	/// Sets the result.
	/// </summary>
	/// <param name="resultType">Result type.</param>
	public void SetResult(BadResultType resultType)
	{
		this.informationPopup.label.text = this.GetTitleForResultType(resultType);
		this.labelInfoText.label.text = this.GetTextForResultType(resultType);
		// Resources.Load returns null for a missing resource, which leaves the icon without an
		// image. For example, CRAP_COUGHT gives the ALGAE title and text keys and the icon_br_crap
		// image.
		imageIcon.image = (Texture2D)Resources.Load(GetResourceNameForResultType(resultType));
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Gets the resource name for result type.
	/// </summary>
	/// <returns>Resource name of image.</returns>
	/// <param name="resultType">Result type.</param>
	private string GetResourceNameForResultType(BadResultType resultType)
	{
		// Each case returns directly, and a value outside the six members falls through to the
		// assert below.
		switch (resultType)
		{
			case BadResultType.CRAP_COUGHT:
				return "icon_br_crap";
			case BadResultType.FISH_ESCAPED_BAIT_LOST:
				return "icon_br_fish_escaped";
			case BadResultType.FISH_RELEASED_BAIT_LOST:
				return "icon_br_fish_released";
			case BadResultType.FISH_TOO_BIG_BAIT_LOST:
				return "icon_br_fish_lost";
			case BadResultType.LINE_BROKEN_BAIT_LOST:
				return "icon_br_line_break";
			case BadResultType.ROD_BROKEN:
				return "icon_br_rod_break";
		}

        // This is reached only for an undefined value such as (BadResultType)6, and the method
        // then returns string.Empty.
        IxleNor.Debug.Assert(false, "Unexpected BadResultType value.");
		return string.Empty;
	}

	/// <summary>
	/// Gets the text for result type.
	/// </summary>
	/// <returns>Text.</returns>
	/// <param name="resultType">Result type.</param>
	private string GetTextForResultType(BadResultType resultType)
	{
		// The cases follow the same order as the icon switch; the body text comes from the _TEXT
		// key for each result.
		switch (resultType)
		{
			case BadResultType.CRAP_COUGHT:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ALGAE_TEXT");
			case BadResultType.FISH_ESCAPED_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ESCAPE_TEXT");
			case BadResultType.FISH_RELEASED_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_RELEASE_TEXT");
			case BadResultType.FISH_TOO_BIG_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_TOO_BIG_TEXT");
			case BadResultType.LINE_BROKEN_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_LINE_BROKEN_TEXT");
			case BadResultType.ROD_BROKEN:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ROD_BROKEN_TEXT");
		}

        IxleNor.Debug.Assert(false, "Unexpected BadResultType value.");
		return string.Empty;
	}

	/// <summary>
	/// Gets the title for result type.
	/// </summary>
	/// <returns>Title.</returns>
	/// <param name="resultType">Result type.</param>
	private string GetTitleForResultType(BadResultType resultType)
	{
		// Titles use the matching _TITLE keys; for example, ROD_BROKEN gives
		// IDS_DIALOG_FISHING_RESULT_ROD_BROKEN_TITLE.
		switch (resultType)
		{
			case BadResultType.CRAP_COUGHT:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ALGAE_TITLE");
			case BadResultType.FISH_ESCAPED_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ESCAPE_TITLE");
			case BadResultType.FISH_RELEASED_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_RELEASE_TITLE");
			case BadResultType.FISH_TOO_BIG_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_TOO_BIG_TITLE");
			case BadResultType.LINE_BROKEN_BAIT_LOST:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_LINE_BROKEN_TITLE");
			case BadResultType.ROD_BROKEN:
				return Localization.Translate("IDS_DIALOG_FISHING_RESULT_ROD_BROKEN_TITLE");
		}

        IxleNor.Debug.Assert(false, "Unexpected BadResultType value.");
		return string.Empty;
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	private void PlaySound()
	{
		// The lambdas in AddDismissTapCallback use this, so both dismiss buttons make the same
		// click sound.
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}

	/// <summary>
	/// Adds the dismiss tap callback.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void AddDismissTapCallback(iGUIEventCallback callback)
	{
		// The same callback is set on both buttons, so continue and cross act alike, and the click
		// sound is added to each as a second callback.
		this.continueButtonWrapper.SetClickCallback(callback);
		this.continueButtonWrapper.AddClickCallback(() => { this.PlaySound(); });

		this.crossButtonWrapper.SetClickCallback(callback);
		this.crossButtonWrapper.AddClickCallback(() => { this.PlaySound(); });
	}

	#endregion
}
