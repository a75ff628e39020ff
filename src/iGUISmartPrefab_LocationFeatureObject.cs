/*
 * Shows a location feature tile with name, description, icon and an optional countdown. Init hides
 * the timer, clock icon and help panel and makes a background click toggle the help panel.
 * SetFeatureImage keeps one image proxy and reloads it only when the image path changes;
 * SetCountdownTimer reveals the timer and clock.
 */
using System;

using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_LocationFeatureObject : SmartObjectBase
{
	#region Editable properties
	[HideInInspector] public iGUIContainer locationFeature;
	[HideInInspector] public iGUIContainer featureIconContainer;
	[HideInInspector] public iGUIPanel helpPanel;
	[HideInInspector] public iGUILabel featureNameLabel;
	[HideInInspector] public iGUILabel paramsLabel;
	[HideInInspector] public iGUIImage clockIcon;
	[HideInInspector] public iGUILabel timeLabel;
	[HideInInspector] public iGUIImage bgImage;
	#endregion

	private iGUIImageProxy icon;

	/// <summary>
	/// Path of the last loaded image; null until the first call, so the first image is always
	/// loaded.
	/// </summary>
	private String assetPath;

	#region Public methods
	public iGUIElement GetRootElement()
	{
		return locationFeature;
	}

	public void Show()
	{
		locationFeature.enabled = true;
	}

	public void Hide()
	{
		locationFeature.enabled = false;
	}
	#endregion

	#region Protected/Private members
	protected override void Init()
	{
		this.timeLabel.enabled = false;
		this.clockIcon.enabled = false;
		this.helpPanel.enabled = false;
		iGUIButtonActionWrapper.WrapButtonClickCallback( bgImage, OnShowInfoPanel );
	}

	private void OnShowInfoPanel( iGUIElement caller )
	{
		// Each background click flips the help panel between shown and hidden.
		this.helpPanel.enabled = !this.helpPanel.enabled;
	}
	#endregion

	#region Properties
	public void SetFeatureName( String featureName )
	{
		this.featureNameLabel.label.text = featureName;
	}

	public void SetFeatureDescription( String featureDescription )
	{
		this.paramsLabel.label.text = featureDescription;
	}

	public void SetFeatureImage( Asset image )
	{
		// Same path as last time means nothing is reloaded; otherwise the proxy is created once,
		// then reused.
		if ( !image.Path.Equals( assetPath ) ) {
			if ( icon == null ) {
				icon = iGUIImageProxy.CreateImageProxyFromAsset( image, this.featureIconContainer, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.ScaleToFit );
			} else {
				icon.LoadImageFromAsset( image, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.ScaleToFit );				
			}
			assetPath = image.Path;
		}
	}

	public void SetCountdownTimer( TimeSpan countDown )
	{
		this.timeLabel.enabled = true;
		this.clockIcon.enabled = true;
		// Only the minutes and seconds components are shown, so 1 h 5 min 7 s renders as "5:07"
		// and hours are dropped.
		this.timeLabel.label.text = String.Format( "{0:d}:{1:d2}", countDown.Minutes, countDown.Seconds );
	}
	#endregion
}
