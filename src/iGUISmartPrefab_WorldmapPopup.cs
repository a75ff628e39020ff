/*
 * Pins are created once in Init from the catalog's regions and placed at each region's coordinates
 * on containerMap. A dictionary maps each pin's script back to its region for the one shared click
 * handler. That handler uses the director given through SetManagementGUIDirector to hide this map
 * and show the local one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;

/// <summary>
/// World map popup: one pin per region; a pin click closes it and opens that region's local map.
/// </summary>
public class iGUISmartPrefab_WorldmapPopup : SmartObjectBase, IDismissableDialog
{
	#region Editable properties
	[HideInInspector] public iGUIPanel worldmapPopup;
	[HideInInspector] public iGUIContainer containerMap;
	[HideInInspector] public iGUIButton worldmapCrossButton;
	#endregion

	#region Events
	public event Action<IDismissableDialog> Dismissed;
	#endregion

	#region Protected/Private members
	/// <summary>
	/// Keyed by the pin script that Clicked passes as sender. Add would throw if the same script
	/// came twice.
	/// </summary>
	private Dictionary<SmartObjectBase, FishingLocationRegion> m_regionsForPins = new Dictionary<SmartObjectBase, FishingLocationRegion>();
	private ManagementGUIDirector m_guiDirector;
	#endregion

	#region IDismissableDialog implementation
	public iGUIElement GetRootElement()
	{
		return worldmapPopup;
	}

	public void OnShow()
	{
		// Reports the opening to GameEventsManager on every show, not just the first.
		GameEventsManager.SharedInstance.OnWorldMapOpened();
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
		iGUIButtonActionWrapper.WrapButtonClickCallback( worldmapCrossButton, crossButton_Click );
		CreateRegionPins();
	}

	private void CreateRegionPins()
	{
		foreach ( FishingLocationRegion region in CatalogManager.Shared.FishingLocationRegionsManager.GetFishingLocationRegions() ) {
			SmartPrefab<iGUISmartPrefab_PinRedObject> pin = SmartPrefab<iGUISmartPrefab_PinRedObject>.Create( containerMap );
			m_regionsForPins.Add( pin.Script, region );

			// Region coordinates are used directly as the pin's X and Y inside containerMap.
			pin.GuiElement.setX( region.Location.X );
			pin.GuiElement.setY( region.Location.Y );

			pin.Script.Clicked += PinClicked;
		}
	}

	/// <summary>
	/// Needs SetManagementGUIDirector to have been called.
	/// </summary>
	private void PinClicked( SmartObjectBase sender )
	{
		FishingLocationRegion region = m_regionsForPins[sender];
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );

		// The world map is hidden before the local map is shown. ShowLocalMap's return value is
		// then given the clicked region.
		m_guiDirector.HideWorldMap();
		m_guiDirector.ShowLocalMap().SetRegion( region );
	}
	#endregion

	#region Event Handle Helpers
	void crossButton_Click( iGUIElement caller )
	{
		// Listeners run before the click sound.
		if ( Dismissed != null )
			Dismissed( this );

		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
	}
	#endregion
}
