/*
 * Fills a fishing-location panel with the location's name, preview picture, feature widgets and
 * one cup per tournament, and routes its clicks. Init wires the close button and a green
 * go-fishing button. SetLocation then supplies the data, and it must come first, because the
 * go-fishing click reads m_location to launch the minigame. A cup click either explains a failed
 * check in an action sheet or opens a tournament description panel. At most one description is
 * kept in m_tournamentDescription, and CheckHideTournament removes it on close, on CleanupOnClose
 * and before another cup opens its own.
 */
using iGUI;
using SocialFishing;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Common;
using SocialFishing.ShopAndInventory;
using UnityEngine;


public class iGUISmartPrefab_PanelLocationObject : SmartObjectBase {
	
	[HideInInspector]
	public iGUIPanel panelLocationObjectContainer;
	
	[HideInInspector]
	public iGUIButton buttonCross;
	
	[HideInInspector]
	public iGUIContainer gizmoFeatures;
	
	[HideInInspector]
	public iGUIContainer gizmoGoFishingButton;
	
	[HideInInspector]
	public iGUIContainer gizmoCups;
	
	[HideInInspector]
	public iGUIPanel objLocationPictureObjectPanel;
	
	[HideInInspector]
	public iGUILabel labelLocationInfo;
	
	[HideInInspector]
	public iGUIContainer imageLocationContainer;
	
	private SocialFishing.Catalog.FishingLocation m_location;
	/// <summary>
	/// Maps each cup's script, which is the sender its Clicked event passes, to the tournament it
	/// shows, so the cup handler can look the tournament up.
	/// </summary>
	private Dictionary<SmartObjectBase, SocialFishing.Catalog.Tournament> m_tournamentsForCups = new Dictionary<SmartObjectBase, SocialFishing.Catalog.Tournament>();
	
	/// <summary>
	/// Holds the open description panel, or null when none is shown.
	/// </summary>
	private SmartPrefab<iGUISmartPrefab_PanelTournamentDescrObject> m_tournamentDescription;
	
	private ManagementGUIDirector m_guiDirector;

    public event SmartObjectEventHandler Dismissed;

	public void SetManagementGUIDirector(ManagementGUIDirector GUIDirector)
	{
		m_guiDirector = GUIDirector;
	}
	
	protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(buttonCross, crossButton_Click);
		
		SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject> gonefishingbtn = SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(gizmoGoFishingButton);
		// Clicking the go-fishing button travels to this location with no tournament attached.
		gonefishingbtn.Script.Clicked += (SmartObjectBase a) => LaunchMiniGame();

		gonefishingbtn.GuiElement.setX(0.5f);
		gonefishingbtn.GuiElement.setY(0.5f);
	}
	
	public void SetLocation(SocialFishing.Catalog.FishingLocation location)
	{
		//set data
		m_location = location;
		panelLocationObjectContainer.label.text = m_location.XmlModel.Name;
				
		//set picture
		iGUIImageProxy.CreateImageProxyFromAsset(location.XmlModel.Preview, 
			imageLocationContainer, 
			iGUIImageProxy.AnchorPosition.Center, 
			iGUIImageProxy.ScaleMode.NoScale);
		
		//create features
		var locationFeatures = m_location.LocationFeatures;
		foreach (var locationFeature in locationFeatures)
		{
			var feature = SmartPrefab<iGUISmartPrefab_LocationFeatureInfoObject>.Create(gizmoFeatures);
			feature.GuiElement.setX(0.5f);
			feature.GuiElement.setY(0.5f);
			feature.Script.SetLocationFeature(locationFeature);
		}
		
		//create cups
		var tournaments = m_location.Tournaments.Reverse();
		foreach(var tournament in tournaments)
		{
			var cup = SmartPrefab<iGUISmartPrefab_TournamentCupObject>.Create(gizmoCups);
			cup.GuiElement.setX(0.5f);
			cup.GuiElement.setY(0.5f);
			cup.Script.SetTournament(tournament);
			m_tournamentsForCups.Add(cup.Script, tournament);
			// All cups share one handler, which tells them apart through the map filled on the
			// line above.
			cup.Script.Clicked += ShowTournamentForCup;
		}
	}

    public void CleanupOnClose()
    {
       CheckHideTournament();
    }

	#region event handlers

	private void crossButton_Click(iGUIElement caller)
	{
		CheckHideTournament();

	    // The null check skips raising the event when no one has subscribed.
	    if (Dismissed != null)
	        Dismissed(this);

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	
	private void ShowTournamentForCup(SmartObjectBase sender)
	{
		// The indexer throws if the sender was not registered here, so only cups created in
		// SetLocation may use this handler.
		var tournament = m_tournamentsForCups[sender];
		var cupScript = (iGUISmartPrefab_TournamentCupObject)sender;
		
		// Any open description is removed first, so a failed check also closes the previous panel.
		CheckHideTournament();
		// When the cup's check result is false, an action sheet built from that result is anchored
		// to the cup's on-screen rectangle, and no description opens.
		if (!cupScript.Result.Result)
		{
			var actionsheet = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			ShopAndInventoryHelper.FillActionSheetForCheckResult(cupScript.Result, actionsheet.Script);
			actionsheet.Script.AutoSize();
			actionsheet.Script.SetPosition(cupScript.tournamentCupSmallObjectContainer.getAbsoluteRect());
			return;
		}

		// The description is created inside the panel's own container and is handed the location,
		// so its compete button can launch the minigame there.
		m_tournamentDescription = SmartPrefab<iGUISmartPrefab_PanelTournamentDescrObject>.Create(panelLocationObjectContainer.container);
		m_tournamentDescription.Script.SetTournament(tournament, m_location);
		m_tournamentDescription.Script.SetManagementGUIDirector(m_guiDirector);
	}
	

	/// <summary>
	/// Detaches the description from whatever container holds it and clears the reference. Calling
	/// it again, or when nothing is open, does nothing.
	/// </summary>
	private void CheckHideTournament()
	{
		if (m_tournamentDescription != null) 
		{ 
			m_tournamentDescription.GuiElement.container.removeElement(m_tournamentDescription.GuiElement);
			m_tournamentDescription = null;	
		}
	}
	
	/// <summary>
	/// The events manager is notified of the travel before the scene loader starts the minigame
	/// scene named in the location's model.
	/// </summary>
	private void LaunchMiniGame()
	{
		var miniGameParams = new Minigame.MiniGameParams();
		miniGameParams.Location = m_location;
		miniGameParams.SceneName = m_location.XmlModel.Scene;
		GameEventsManager.SharedInstance.OnUserWasTravelledToFishingLocation(miniGameParams.Location);
		SceneLoader.LaunchMiniGame(miniGameParams);
	}
	#endregion
}
