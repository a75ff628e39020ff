/*
 * Shows a lake popup while visiting a friend: ShowLake reads the lake's catalog info and state,
 * sets the title, builds the go-fishing button and displays the first fish collection. Init wires
 * the close, previous and next buttons and creates four reusable fish cells once, so it must run
 * before ShowLake. ShowCollection refills those cells from the collection at the current index and
 * hides unused slots; previous and next move that index within bounds. The go-fishing button is
 * red and only explains itself when the lake is absent from the friend's profile or its collection
 * is incomplete; otherwise it is green and launches the fishing minigame. Closing raises
 * Dismissed.
 */
using System;
using System.Linq;

using UnityEngine;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.ShopAndInventory;

using log4net;

public class iGUISmartPrefab_LakePopupVisitor : SmartObjectBase, IDismissableDialog
{
	private static readonly ILog LOG = LogManager.GetLogger(typeof(iGUISmartPrefab_LakePopupVisitor));
	#region Constants
	#endregion

	#region Editable properties
	// Exported from the (Unity3D) Editor
	[HideInInspector] public iGUIPanel lakeVisitorPopup;
	[HideInInspector] public iGUIButton lakeCrossButton;
	[HideInInspector] public iGUIContainer fishButtonGizmo;
	[HideInInspector] public iGUIButton prevButton;
	[HideInInspector] public iGUIButton nextButton;
	[HideInInspector] public iGUIScrollView lakeSV;
	[HideInInspector] public iGUIContainer collectionContainer;
	#endregion

	#region Construction
	#endregion

	#region Events
	public event Action<IDismissableDialog> Dismissed;
	#endregion

	#region Protected/Private members
	private MOLake m_lakeObject;
	private Lake m_lakeInfo;
	private UPLake m_lakeState;
	private SmartPrefab m_goFishingButton;

	/// <summary>
	/// Created once in Init and reused for every collection; a collection with more than four
	/// species shows only its first four.
	/// </summary>
	private SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor>[] m_fishCells;
	/// <summary>
	/// Parallel to m_fishCells; slot i records what cell i currently shows, with null references
	/// and isEmpty true for hidden cells.
	/// </summary>
	private CellDescription[] m_cellDescriptions;
	/// <summary>
	/// Index into m_lakeInfo.FishCollections of the collection on screen; it also decides which of
	/// prev/next are passive.
	/// </summary>
	private int m_currentCollectionIndex;
	#endregion

	#region Methods
	protected override void Init()
	{
		base.Init();
		iGUIButtonActionWrapper.WrapButtonClickCallback( lakeCrossButton, OnCrossButtonClick );
		iGUIButtonActionWrapper.WrapButtonClickCallback( prevButton, OnPrevButtonClick );
		iGUIButtonActionWrapper.WrapButtonClickCallback( nextButton, OnNextButtonClick );
		// Cells must exist before ShowLake calls ShowCollection, which indexes them directly.
		CreateCells();
	}

	private void CreateCells()
	{
		// The size 4 matches the hard-coded loop bound in ShowCollection; both must change
		// together.
		m_fishCells = new SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor>[ 4 ];
		m_cellDescriptions = new CellDescription[ 4 ];

		for ( int i = 0; i < m_fishCells.Length; i++ ) {
			var cell = SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor>.Create( collectionContainer );

			// Orders run 1 to 4, keeping cells in creation order inside the container.
			cell.GuiElement.setOrder( i + 1 );
			cell.GuiElement.setPosition( UnityEngine.Vector3.zero );
			cell.GuiElement.setWidth( 1.0f );

			m_fishCells[i] = cell;
			m_cellDescriptions[i] = new CellDescription();
		}
	}

	private void CreateFishButton()
	{
		// ShowLake can run repeatedly, so the previous button is removed to keep exactly one
		// button in the gizmo.
		if ( m_goFishingButton != null ) {
			m_goFishingButton.GuiElement.RemoveFromParent();
			m_goFishingButton = null;
		}

		// Locked when the lake is not owned, or when it is owned but its collection is incomplete;
		// the collection check is consulted only for owned lakes.
		bool locked = false;

		if ( !IsOwned() ) {
			locked = true;
		} else if( !FriendVisitingManager.GetInstance().HasLakeCompleteCollection (m_lakeState) ) {
			locked = true;
		}

		// Both variants carry the same label; only the colour and the click action differ.
		if (locked) {
			var button = SmartPrefab<iGUISmartPrefab_ButtonBigRedVeryLongObject>.Create( fishButtonGizmo );

			button.Script.SetLabel( Localization.Translate( "IDS_BUTTON_GO_FISHING" ) );
			button.Script.SetClickAction ( OnGoFishingLocked );
			m_goFishingButton = button;
		} else {
			var button = SmartPrefab<iGUISmartPrefab_ButtonBigGreenVeryLongObject>.Create( fishButtonGizmo );

			button.Script.SetLabel( Localization.Translate( "IDS_BUTTON_GO_FISHING" ) );
			button.Script.SetClickAction ( OnGoFishing );
			m_goFishingButton = button;
		}

		// Stretches the button over the whole gizmo rectangle.
		m_goFishingButton.GuiElement.setPositionAndSize( new UnityEngine.Rect( 0.0f, 0.0f, 1.0f, 1.0f ) );
		fishButtonGizmo.enabled = true;
	}

	/// <summary>
	/// True only when a lake state exists and the friend profile's lakes contain it; a state that
	/// exists but is missing from that list also logs an error.
	/// </summary>
	private bool IsOwned()
	{
		if (m_lakeState != null && !FriendVisitingManager.GetInstance().FriendProfile.Lakes.Objects.Contains(m_lakeState)) {
			LOG.Error("#17205 is not fixed.");
		}
		return m_lakeState != null && FriendVisitingManager.GetInstance().FriendProfile.Lakes.Objects.Contains(m_lakeState);
	}

	/// <summary>
	/// Expects index to be a valid position in FishCollections; the index is stored and the buttons
	/// updated before cells are filled.
	/// </summary>
	private void ShowCollection( int index )
	{
		m_currentCollectionIndex = index;
		UpdatePrevNextButtons();

		FishCollectionEntry collection = m_lakeInfo.FishCollections[index];

		for ( int i = 0; i < 4; i++ ) {
			var entry = m_fishCells[i];

			if ( i < collection.Species.Count ) {
				FishSpeciesEntry spec = collection.Species[i];
				UPFishPopulation population = null;
				// Without lake state the population stays null and the cell is shown with amount
				// none.
				if (m_lakeState != null) {
					population = UserProfileLakesManager.GetLakeFishPopulation(m_lakeState, spec.FishSpecies);
				}
				SetupLakeCell ( entry, spec, population );

				m_cellDescriptions[i].isEmpty = false;
				m_cellDescriptions[i].cell = entry;
				m_cellDescriptions[i].entry = spec;
				m_cellDescriptions[i].population = population;

				entry.GuiElement.enabled = true;
			} else {
				m_cellDescriptions[i].isEmpty = true;
				m_cellDescriptions[i].cell = null;
				m_cellDescriptions[i].entry = null;
				m_cellDescriptions[i].population = null;

				// Hidden slots are cleared so no stale species from a previous collection remains
				// in the descriptions.
				entry.GuiElement.enabled = false;
			}
		}
	}

	private void SetupLakeCell( SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor> fishCell, FishSpeciesEntry entry, UPFishPopulation population )
	{
		// Reset comes first because cells are reused across collections and lakes.
		fishCell.Script.Reset();

		if ( population == null ) {
			SetupBasicCellParameters ( fishCell, entry, SocialFishing.Catalog.XMLModel.FishSpeciesAmount.none );
		} else {
			SetupBasicCellParameters ( fishCell, entry, population.Amount );
		}
	}

	private void SetupBasicCellParameters( SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor> fishCell, FishSpeciesEntry entry, SocialFishing.Catalog.XMLModel.FishSpeciesAmount amount )
	{
		FishSpecies spec = entry.FishSpecies;
		fishCell.Script.SetFishImage ( spec.XmlModel.Name, spec.XmlModel.Image, amount );
	}

	private void UpdatePrevNextButtons()
	{
		// With 3 collections, index 0 makes prev passive and next active; index 2 makes next
		// passive; a single collection makes both passive.
		if ( m_currentCollectionIndex <= 0 )
			prevButton.passive = true;
		else
			prevButton.passive = false;
		
		if ( m_currentCollectionIndex >= m_lakeInfo.FishCollections.Length - 1 )
			nextButton.passive = true;
		else
			nextButton.passive = false;
	}
	#endregion

	#region Overrides
	public void ShowLake( MOLake lake )
	{
		// Resetting the index makes every newly shown lake start at its first collection.
		m_currentCollectionIndex = 0;
		m_lakeObject = lake;
		m_lakeInfo = m_lakeObject.LakeInfo;
		m_lakeState = m_lakeObject.LakeState;

		lakeVisitorPopup.label.text = m_lakeInfo.XmlModel.Name;
		CreateFishButton();
		ShowCollection( m_currentCollectionIndex );
	}
	#endregion

	#region Event Handle Helpers
	private void OnCrossButtonClick( iGUIElement caller )
	{
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
		OnDismissed();
	}

	private void OnPrevButtonClick( iGUIElement caller )
	{
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
		// Clamped at 0, so a click at index 0 leaves the first collection shown.
		m_currentCollectionIndex--;
		if ( m_currentCollectionIndex < 0 )
			m_currentCollectionIndex = 0;
		ShowCollection( m_currentCollectionIndex );
	}

	private void OnNextButtonClick( iGUIElement caller )
	{
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
		m_currentCollectionIndex++;
		// Clamped at the last index: with 3 collections, index 2 becomes 3 and is set back to 2.
		if ( m_currentCollectionIndex >= m_lakeInfo.FishCollections.Length - 1 )
			m_currentCollectionIndex = m_lakeInfo.FishCollections.Length - 1;
		ShowCollection( m_currentCollectionIndex );
	}

	void OnGoFishing()
	{
		// Reachable only from the green button, which requires an owned lake, so the state is
		// expected to be non-null here.
		IxleNor.Debug.Assert( m_lakeState != null, "LakeState is null. Fishing allowed only in owned lakes" );

		Minigame.MiniGameParams miniGameParams = new Minigame.MiniGameParams();

		// The location is generated from the lake state, and the scene to load comes from that
		// location's model.
		miniGameParams.Location = FriendVisitingManager.GetInstance().GenerateFishingLocationForLake( m_lakeState );
		miniGameParams.SceneName = miniGameParams.Location.XmlModel.Scene;

		// The friend-lake fishing event is reported before the minigame is launched.
		GameEventsManager.SharedInstance.OnFishingInFriendLake( FriendVisitingManager.GetInstance().FriendUser, miniGameParams.Location );
		SceneLoader.LaunchMiniGame( miniGameParams );
	}

	/// <summary>
	/// Re-evaluates the same conditions as CreateFishButton at click time to pick the message; if
	/// neither holds anymore, the sheet gets no label.
	/// </summary>
	void OnGoFishingLocked() {
		var actionSheet = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
		if (!IsOwned()) {
			actionSheet.Script.AddLabel( Localization.Translate( "IDS_DIALOG_LAKE_VISITOR_LAKE_NOT_OWNED" ) );
		} else if( !FriendVisitingManager.GetInstance().HasLakeCompleteCollection(m_lakeState) ) {
			actionSheet.Script.AddLabel( Localization.Translate( "IDS_DIALOG_LAKE_VISITOR_NEED_COLLECTION" ) );
		}
		actionSheet.Script.AutoSize();
		// Anchors the sheet to the fishing button area on screen.
		actionSheet.Script.SetPosition( fishButtonGizmo.getAbsoluteRect() );
	}

	#endregion

	#region IDismissableDialog implementation
	public iGUIElement GetRootElement()
	{
		return lakeVisitorPopup;
	}

	public void OnShow()
	{
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.OtherPopups );
	}

	public void OnHide()
	{
	}
	#endregion
	#region Internal classes
	/// <summary>
	/// Per-cell snapshot of the species entry and population shown, filled by ShowCollection.
	/// </summary>
	class CellDescription
	{
		public SmartPrefab<iGUISmartPrefab_ObjLakeCellObjectVisitor> cell;
		public FishSpeciesEntry entry;
		public UPFishPopulation population;
		public bool isEmpty = true;
	}
	#endregion
	#region Event Handle
	/// <summary>
	/// Passes this popup to subscribers; with no subscribers nothing happens.
	/// </summary>
	private void OnDismissed()
	{
		if ( Dismissed != null )
			Dismissed( this );
	}
	#endregion
}
