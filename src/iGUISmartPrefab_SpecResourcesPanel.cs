/*
 * Drives a resource panel that shows reputation, an attraction level with a progress bar, and an
 * optional sponsor portrait with a button. Init builds an image proxy for the attraction icon,
 * hides the sponsor portrait and hooks the sponsors button, so the setters rely on Init having run
 * first. Callers set the level range with SetAttractionLevel and then pass the current value
 * through SetAttraction. Clicks on the sponsors button go out through the sponsorClicked event.
 */
using System;
using UnityEngine;
using iGUI;
using SocialFishing.Resources;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_SpecResourcesPanel : SmartObjectBase {

	[HideInInspector]
	public iGUI.iGUILabel labelCountReputation;
	[HideInInspector]
	public iGUI.iGUIPanel objReputationObjectPanel;
	[HideInInspector]
	public iGUI.iGUIImage imageResourceReputation;
	
	[HideInInspector]
	public iGUIImageProxy containerPortraitReputation;
	
	[HideInInspector]
	public iGUI.iGUIButton  sponsorsButton;
	
	[HideInInspector]
	public iGUI.iGUIProgressBar progressAttr;
	[HideInInspector]
	public iGUI.iGUILabel labelLevelAttr;
	[HideInInspector]
	public iGUI.iGUILabel labelCountAttr;
	[HideInInspector]
	public iGUI.iGUIPanel objResourcePanelAttrObjectPanel;
	[HideInInspector]
	public iGUI.iGUIContainer imageResourceAttr;

	[HideInInspector]
	public iGUI.iGUIContainer specResourcesContainer;
	
	[HideInInspector]
	public iGUI.iGUIPanel reputationPanel;
	
	[HideInInspector]
	public iGUI.iGUIImage overlayPanel;
	
	[HideInInspector]
	public iGUI.iGUIContainer sponsorPanel;
	
	/// <summary>
	/// Created in Init; SetAttractionLevel uses it to load the level icon into imageResourceAttr.
	/// </summary>
	private iGUIImageProxy m_imageResourceAttrProxy;
	
	public event System.Action sponsorClicked;
	
	protected override void Init()
	{
		m_imageResourceAttrProxy = iGUIImageProxy.CreateImageProxy(imageResourceAttr);
		
		HideSponsorPortrait();
		
		iGUIButtonActionWrapper.WrapButtonClickCallback(sponsorsButton, OnSponsorsButtonClick);
	}
	
	void OnSponsorsButtonClick(iGUIElement caller)
	{
		// Subscribers are notified before the click sound plays; with none attached, only the
		// sound plays.
		if (sponsorClicked != null) sponsorClicked();
		
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);	
	}
	
	public void SetSponsorPortrait(Asset picture)
	{
		// Both portrait methods do nothing when the prefab has no sponsor panel, and the
		// reputation panel then stays where it is.
		if (sponsorPanel == null) return;
		
		sponsorPanel.enabled = true;
		
		// While the portrait is shown the reputation panel sits at y = 1; HideSponsorPortrait puts
		// it back at 0.
		reputationPanel.setY(1f);
		
		containerPortraitReputation.LoadImageFromAsset(picture,	iGUIImageProxy.AnchorPosition.Center,
		                                               iGUIImageProxy.ScaleMode.NoScale);
	}
	
	public void HideSponsorPortrait()
	{
		if (sponsorPanel == null) return;
		
		sponsorPanel.enabled = false;
		
		reputationPanel.setY(0f);
	}
	
	public void SetReputation(int reputation)
	{
		labelCountReputation.label.text = reputation.ToString();
	}
	
	public void SetAttractionLevel(int level, 
	                               int levelMinValue, 
	                               int levelMaxValue,
	                               Asset picture)
	{
		progressAttr.min = levelMinValue;
		
		// A max of -1 marks a level with no upper bound, so the bar range becomes one unit wide: a
		// min of 500 gives a max of 501.
		if (levelMaxValue != -1)
		{
			progressAttr.max = levelMaxValue;
		}
		else
		{
			progressAttr.max = levelMinValue + 1;
		}
		
		labelLevelAttr.label.text = level.ToString();
		
		m_imageResourceAttrProxy.LoadImageFromAsset(picture, 
		                                            iGUIImageProxy.AnchorPosition.TopLeft, 
		                                            iGUIImageProxy.ScaleMode.NoScale);
	}
	
	public void SetAttraction(int attraction)
	{
		labelCountAttr.label.text = attraction.ToString();
		
		// The bar uses the min and max from the last SetAttractionLevel call as its range.
		progressAttr.value = attraction;
	}
}
