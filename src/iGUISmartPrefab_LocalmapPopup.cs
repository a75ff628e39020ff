/*
 * Shows a map of one region: SetRegion sets the title, loads the region's map image into
 * containerMap, places a pin for each fishing location of that region and raises the
 * country-map-opened event. A pin is red when the first result of its unlock check passes and gray
 * otherwise, and the pin dictionary maps each pin back to its location. A red pin opens a single
 * location panel, replacing any open one; a gray pin shows an action sheet describing the unlock
 * check. Cross raises Dismissed; back also dismisses and then asks the director from
 * SetManagementGUIDirector to show the world map.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;

public class iGUISmartPrefab_LocalmapPopup : SmartObjectBase, IDismissableDialog
{
	#region Constants

	#endregion

	#region Editable properties
	// Exported from the (Unity3D) Editor
	[HideInInspector] public iGUIPanel localmapPopup;
	[HideInInspector] public iGUIContainer containerMap;
	[HideInInspector] public iGUIButton localmapCrossButton;
	[HideInInspector] public iGUIButton localmapBackButton;
	#endregion

	#region Construction
	#endregion

	#region Events
	public event Action<IDismissableDialog> Dismissed;
	#endregion

	#region Protected/Private members
	/// <summary>
	/// Keyed by pin script because click handlers receive that script as sender; entries are added
	/// per pin in CreateLocationPins.
	/// </summary>
	private Dictionary<SmartObjectBase, FishingLocation> m_locatoinsForPins = new Dictionary<SmartObjectBase, FishingLocation>();
	/// <summary>
	/// Needed before the back button or a red pin is clicked; it is passed on to each location
	/// panel.
	/// </summary>
	private ManagementGUIDirector m_guiDirector;

	/// <summary>
	/// The single open location panel, or null when none is shown.
	/// </summary>
	private SmartPrefab<iGUISmartPrefab_PanelLocationObject> m_panelObject;
	private FishingLocationRegion m_region;
	#endregion

	#region IDismissableDialog implementation
	public iGUIElement GetRootElement()
	{
		return localmapPopup;
	}

	public void OnShow()
	{

	}

	public void OnHide()
	{

	}
	#endregion

	#region Public methods

	public void SetManagementGUIDirector( ManagementGUIDirector GUIDirector )
	{
		m_guiDirector = GUIDirector;
	}
	#endregion

	#region Methods
	protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback( localmapCrossButton, crossButton_Click );
		iGUIButtonActionWrapper.WrapButtonClickCallback( localmapBackButton, backButton_Click );
	}

	public void SetRegion( FishingLocationRegion region )
	{
		m_region = region;
		this.localmapPopup.label.text = m_region.XmlModel.Name;
		iGUIImageProxy.CreateImageProxyFromAsset( m_region.XmlModel.MapImage, containerMap, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.NoScale );

		CreateLocationPins();

		GameEventsManager.SharedInstance.OnCountryMapOpened();
	}

	private void CreateLocationPins()
	{
		FishingLocation[] fishingLocations = CatalogManager.Shared.FishingLocationsManager.GetAllFishingLocations();

		foreach ( FishingLocation location in fishingLocations ) {
			// Skips locations whose region link id differs from this region's id.
			if ( !location.XmlModel.Region.RegionLink.id.Equals( m_region.XmlModel.id ) )
				continue;
			// Only the first check result decides the pin colour.
			UnlockConditionCheckingResult result = UnlockConditionChecker.CheckUnlockCondition( location.UnlockConditionVariants, GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile )[0];
			if ( result.Result == true ) {
				SmartPrefab<iGUISmartPrefab_PinRedObject> red_pin = SmartPrefab<iGUISmartPrefab_PinRedObject>.Create( containerMap );
				m_locatoinsForPins.Add( red_pin.Script, location );

				red_pin.GuiElement.setX( location.PinLocation.X );
				red_pin.GuiElement.setY( location.PinLocation.Y );

				// Each pin gets two handlers: the location action and the click sound.
				red_pin.Script.Clicked += PinClickedUnlocked;
				red_pin.Script.Clicked += PlayClickSound;
			} else {
				SmartPrefab<iGUISmartPrefab_PinGrayObject> gray_pin = SmartPrefab<iGUISmartPrefab_PinGrayObject>.Create( containerMap );
				m_locatoinsForPins.Add( gray_pin.Script, location );

				gray_pin.GuiElement.setX( location.PinLocation.X );
				gray_pin.GuiElement.setY( location.PinLocation.Y );

				gray_pin.Script.Clicked += PinClickedLocked;
				gray_pin.Script.Clicked += PlayClickSound;
			}
		}
	}

	private void PlayClickSound( SmartObjectBase sender )
	{
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
	}

	private void PinClickedUnlocked( SmartObjectBase sender )
	{
		// Closes any open panel first, so at most one panel exists on the map.
		CheckRemovePanels();

		m_panelObject = SmartPrefab<iGUISmartPrefab_PanelLocationObject>.Create( containerMap );
		// The panel's own dismissal removes it and clears the field, so CheckRemovePanels will not
		// remove it a second time.
		m_panelObject.Script.Dismissed += x =>
		{
			this.containerMap.removeElement( m_panelObject.GuiElement );
			m_panelObject = null;
		};

		// The sender is the pin script used as dictionary key when the pin was created.
		FishingLocation location = m_locatoinsForPins[sender];
		m_panelObject.Script.SetLocation( location );
		m_panelObject.Script.SetManagementGUIDirector( m_guiDirector );
	}

	private void PinClickedLocked( SmartObjectBase sender )
	{
		FishingLocation location = m_locatoinsForPins[sender];
		// Recomputed at click time, so the sheet reflects the profile's current state rather than
		// the state when pins were built.
		UnlockConditionCheckingResult result = UnlockConditionChecker.CheckUnlockCondition( location.UnlockConditionVariants, GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile )[0];

		var actionSheet = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
		SocialFishing.ShopAndInventory.ShopAndInventoryHelper.FillActionSheetForCheckResult( result, actionSheet.Script );
		actionSheet.Script.AutoSize();
		// The cast holds because only gray pins subscribe this handler.
		actionSheet.Script.SetPosition( ( sender as iGUISmartPrefab_PinGrayObject ).IconImage.getAbsoluteRect() );
	}

	private void CheckRemovePanels()
	{
		if ( m_panelObject != null ) {
			// Cleanup runs before the panel element is removed from the map.
			m_panelObject.Script.CleanupOnClose();
			containerMap.removeElement( m_panelObject.GuiElement );
			m_panelObject = null;
		}
	}
	#endregion

	#region Event Handle Helpers
	void crossButton_Click( iGUIElement caller )
	{
		if ( Dismissed != null )
			Dismissed( this );

		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
	}

	void backButton_Click( iGUIElement caller )
	{
		// Reuses the cross handler with a null caller, so Dismissed is raised and a click sound
		// plays before the world map is shown.
		this.crossButton_Click( null );
		m_guiDirector.ShowWorldMap();
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
	}
	#endregion
}
