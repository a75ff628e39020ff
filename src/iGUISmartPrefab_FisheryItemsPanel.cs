using System;

using iGUI;

using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;

using UnityEngine;

/// <summary>
/// iGUI items selection panel. 
/// </summary>
public class iGUISmartPrefab_FisheryItemsPanel : SmartObjectBase
{

	[HideInInspector]
	public iGUIContainer itemsPanel;
	
	[HideInInspector]
	public iGUIContainer buttonBlueLeftObjectContainer;
	
	[HideInInspector]
	public iGUIContainer buttonBlueRightContainer;
	
	[HideInInspector]
	public  iGUIContainer beltReelSlot;
	
	[HideInInspector]
	public iGUIContainer beltRodSlot;
	
	[HideInInspector]
	public iGUIContainer beltLureSlot;
	
	[HideInInspector]
	public iGUILabel  beltLureCountLabel;
	
	[HideInInspector]
	public iGUIButton nextButton;

	[HideInInspector]
	public iGUIButton prevButton;
	
	[HideInInspector]
	public iGUIButton nextButton2;

	[HideInInspector]
	public iGUIPanel reelPanel;

	[HideInInspector]
	public iGUIPanel rodPanel;
	
	private iGUIImageProxy m_rodImage;
    private iGUIImageProxy m_reelImage;
    private iGUIImageProxy m_baitImage;
    private String m_prevRodAssetPath;
    private String m_prevReelAssetPath;
    private String m_prevBaitAssetPath;

	private bool interactionsEnabled;
	private bool baitChangeEnabled;

	private bool isSmall;

	private iGUIButtonActionWrapper nextButtonWrapper;
	private iGUIButtonActionWrapper prevButtonWrapper;
	private iGUIButtonActionWrapper nextButton2Wrapper;

	/// <summary>
	/// Keeps the wrappers so callbacks can be set later through AddChangeLureCallbacks; until then
	/// the buttons have no click action.
	/// </summary>
	protected override void Init ()
	{
		this.nextButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback (this.nextButton); 
		this.nextButton2Wrapper = iGUIButtonActionWrapper.WrapButtonClickCallback (this.nextButton2);
		this.prevButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback (this.prevButton);
	}

	#region API

	/// <summary>
	/// Set small screen display
	/// </summary>
	public void SetSmallScreen(bool a_isSmall)
	{
		// The flag is stored before the bait buttons are rechecked, since
		// checkEnableBaitChangeButtons reads it.
		isSmall = a_isSmall;
		
		this.reelPanel.enabled = !isSmall;
		this.rodPanel.enabled = !isSmall;
			
		var itemsPanelSize = this.itemsPanel.positionAndSize;
		// The x position is set to the same value whether the screen is small or not.
		itemsPanelSize.x = 0.252f;
		this.itemsPanel.setPositionAndSize(itemsPanelSize);
		
		checkEnableBaitChangeButtons();
	}

	/// <summary>
	/// Determines whether it is possible to interact with designated elements (buttons).
	/// </summary>
	public void SetInteractionsEnabled(bool enabled)
	{
		interactionsEnabled = enabled;
		checkEnableBaitChangeButtons();
	}

	/// <summary>
	/// Determines whether bait can be changed.
	/// </summary>
	public void SetBaitChangeEnabled(bool enabled)
	{
		baitChangeEnabled = enabled;
		checkEnableBaitChangeButtons();
	}

	
	/// <summary>
	/// Check bait change enabled
	/// </summary>
	private void checkEnableBaitChangeButtons()
	{
		this.nextButton.enabled = interactionsEnabled && baitChangeEnabled && !isSmall;
		this.nextButton2.enabled = interactionsEnabled && baitChangeEnabled;
		this.prevButton.enabled = interactionsEnabled && baitChangeEnabled && !isSmall;
	}
	/// <summary>
	/// Set a new image for rod.
	/// </summary>
	/// <param name='image'> image </param>
	public void SetRodImage(Asset image) {
		this.CheckChangeImage(image, this.beltRodSlot, ref this.m_rodImage, ref this.m_prevRodAssetPath) ;
	}
	
	/// <summary>
	/// Set a new image for reel.
	/// </summary>
	/// <param name='image'> image </param>

	public void SetReelImage(Asset image) {
		this.CheckChangeImage(image, this.beltReelSlot, ref this.m_reelImage, ref this.m_prevReelAssetPath);
	}
	
	/// <summary>
	/// Set a new image for bait.
	/// </summary>
	/// <param name='image'> image </param>

	public void SetBaitImage(Asset image) {
		this.CheckChangeImage(image, this.beltLureSlot, ref this.m_baitImage, ref this.m_prevBaitAssetPath);
	}
	
	/// <summary>
	/// Checks to see if the image sould be changed and does the work
	/// </summary>
	/// <param name='image'> Image. </param>
	/// <param name='slot'> Slot. </param>
    /// <param name='imageProxy'> Image proxy element in the slot.</param>
    /// <param name='assetPath'> Resource name of current asset image.</param>
	private void CheckChangeImage(Asset image, iGUIContainer slot, ref iGUIImageProxy imageProxy, ref String assetPath) 
	{
		if (image == null) 
		{
			slot.removeElement(imageProxy);
            imageProxy = null;
            assetPath = null;
			return; 
		}
		
        // A null stored path means nothing is shown yet, so any image counts as a change.
        if (assetPath == null || !assetPath.Equals(image.Path))
        {
            assetPath = image.Path;

            if (imageProxy == null)
            {
                imageProxy = iGUIImageProxy.CreateImageProxyFromAsset(image, slot,
                                                                      iGUIImageProxy.AnchorPosition.Center,
                                                                      iGUIImageProxy.ScaleMode.ScaleToFit);   
            }
            else
            {
                imageProxy.LoadImageFromAsset(image,
                                              iGUIImageProxy.AnchorPosition.Center,
                                              iGUIImageProxy.ScaleMode.ScaleToFit);
            }
        }
	}

	
	/// <summary>
	/// Set the baits count.
	/// </summary>
	/// <param name='lureCount'> lure count. </param>
	public void SetBaitsCount(int lureCount)
	{
		this.beltLureCountLabel.label.text = lureCount.ToString();
	}
	
	/// <summary>
	/// Adds the change lure callbacks.
	/// </summary>
	/// <param name='callbackNext'> Callback next. </param>
	/// <param name='callbackPrev'> Callback previos. </param>
	public void AddChangeLureCallbacks(iGUIEventCallback callbackNext, iGUIEventCallback callbackPrev) 
	{
		// Both next buttons share one callback; SetClickCallback replaces any earlier callback
		// rather than adding to it.
		this.nextButtonWrapper.SetClickCallback(callbackNext);
		this.nextButton2Wrapper.SetClickCallback(callbackNext);
		this.prevButtonWrapper.SetClickCallback(callbackPrev);
	}
    #endregion
}
