/*
 * Shows one tournament's name, player count, duration and victory condition, and lets the player
 * enter it or speed up its cooldown. FillButtons switches between two containers. The compete
 * container holds an entry-fee button. The speedup container holds a countdown timer and a
 * money-priced button, and is used while the player's last entry is still inside the tournament's
 * TimePeriod. Update reruns FillButtons every frame while the speedup container is enabled, so the
 * timer and cost stay current and the panel returns to compete once the cooldown ends. A
 * horizontal scroll pages m_place through places 0 to 2 and rebuilds the medal image and prize
 * widgets. SetTournament must run after Init, and SetManagementGUIDirector must be called before a
 * failed compete or speedup click runs its callback.
 */
using System;
using iGUI;
using SocialFishing;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog;
using SocialFishing.Common;
using SocialFishing.UserProfile;
using UnityEngine;
using Debug = IxleNor.Debug;

public class iGUISmartPrefab_PanelTournamentDescrObject : SmartObjectBase {
	
	[HideInInspector]
	public iGUIPanel panelTournamentDescrObjectContainer;
	
	[HideInInspector]
	public iGUIButton buttonCross;
	
	[HideInInspector]
	public iGUILabel labelDuration;
	
	[HideInInspector]
	public iGUILabel labelPlayersCount;
	
	[HideInInspector]
	public iGUILabel labelName;
	
	[HideInInspector]
	public iGUILabel labelCondition;
	
	[HideInInspector]
	public iGUIContainer containerCompeteActions;
	
	[HideInInspector]
	public iGUIContainer containerSpeedupActions;
	
	[HideInInspector]
	public iGUIContainer containerTournamentInfo;
	
	[HideInInspector]
	public iGUIContainer containerMedalImage;
	
	[HideInInspector]
	public iGUIContainer containerPrizes;
	
	[HideInInspector]
	public iGUIContainer scrollContainer;
	
	private SmartPrefab<iGUISmartPrefab_InGameTimerObject> m_timer;
	private SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject> m_buttonNow;
	private SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject> m_buttonCompete;
	
	private SmartPrefab<iGUISmartPrefab_ObjHorizontalScrollObject> m_scroll;
	
	/// <summary>
	/// Index of the place whose prizes are shown: 0, 1 or 2, matching the three medal images.
	/// </summary>
	private int m_place;
    private FishingLocation m_location;
	private Tournament m_tournament;
	private iGUIImageProxy m_medalImage;
	
	private ManagementGUIDirector m_guiDirector;
	/// <summary>
	/// Prize widgets currently in containerPrizes, kept so they can be removed before the next
	/// place is drawn.
	/// </summary>
	private List<SmartPrefab<iGUISmartPrefab_PrizeObject>> m_prizes = new List<SmartPrefab<iGUISmartPrefab_PrizeObject>>();

	/// <summary>
	/// FillButtons reads m_tournament, so SetTournament has to precede any frame in which the
	/// speedup container is enabled.
	/// </summary>
	void Update() {
		if (containerSpeedupActions.enabled)
			FillButtons();
	}

	public void SetManagementGUIDirector(ManagementGUIDirector GUIDirector)
	{
		m_guiDirector = GUIDirector;
	}
	
	protected override void Init()
	{
		m_timer = SmartPrefab<iGUISmartPrefab_InGameTimerObject>.Create(containerSpeedupActions);
		m_timer.GuiElement.setPosition(new UnityEngine.Vector2(0.0f, 0.5f));
		m_timer.GuiElement.setWidth(70.0f);

		m_buttonNow = SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(containerSpeedupActions);
		m_buttonNow.GuiElement.setPosition(new Vector2(0.0f, 0.5f));
		m_buttonNow.GuiElement.setWidth(95.0f);
		// The action handler is subscribed before the click sound, so it runs first.
		m_buttonNow.Script.Clicked += CompeteNow_clicked;
		m_buttonNow.Script.Clicked += PlayClickSound;
		
		m_buttonCompete = SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(containerCompeteActions);
		m_buttonCompete.GuiElement.setPosition(new Vector2(0.5f, 0.5f));
		m_buttonCompete.GuiElement.setWidth(1.0f);
		m_buttonCompete.Script.Clicked += Compete_clicked;
		m_buttonCompete.Script.Clicked += PlayClickSound;

		m_scroll = SmartPrefab<iGUISmartPrefab_ObjHorizontalScrollObject>.Create(scrollContainer);
		
		m_scroll.GuiElement.setPositionAndSize(new Rect(0.0f, 0.5f, 1.0f, 1.0f));
		// No bounds are checked here, because FillPrizesForPlace disables the left arrow at place
		// 0 and the right arrow at place 2, keeping m_place inside 0 to 2.
		m_scroll.Script.LeftClicked += (SmartObjectBase a) =>
		{
			m_place--;
			FillPrizesForPlace();
		};
		m_scroll.Script.LeftClicked += PlayClickSound;

		m_scroll.Script.RightClicked += (SmartObjectBase a) =>
		{
			m_place++;
			FillPrizesForPlace();
		};
		m_scroll.Script.RightClicked += PlayClickSound;
	}

	public void PlayClickSound(SmartObjectBase sender)
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}

	public void SetTournament(Tournament tournament, FishingLocation location)
	{
		// Every new tournament starts on place 0, the gold medal and first prize set.
		m_place = 0;
		m_location = location;
		m_tournament = tournament;
		FillTournamentInfo();
		FillButtons();
		FillPrizesForPlace();
	}
	
	private void FillTournamentInfo()
	{
		labelName.label.text = m_tournament.XmlModel.Name;
		labelPlayersCount.label.text = m_tournament.XmlModel.PlayersNumber.ToString();
		labelDuration.label.text = m_tournament.XmlModel.Duration.ToString() + " minutes";

        labelCondition.label.text = MiscLogicHelper.GetTournamentVictoryConditionText(m_tournament);
	}

	private void FillButtons()
	{
		// A TimePeriod of 0 means no cooldown, so control falls through to the compete branch.
		if (m_tournament.XmlModel.TimePeriod != 0)
		{
			// Single throws unless exactly one entry in the profile's tournament stats has this
			// tournament's id.
			var userStats = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Stats.Tournaments.Objects.Single(ts=>ts.TournamentDescription.XmlModel.id.Equals(m_tournament.XmlModel.id));
			var tournamentDuration = TimeSpan.FromMinutes(m_tournament.XmlModel.TimePeriod);
			// The cooldown lasts until LastTime plus TimePeriod minutes. For example, with a
			// TimePeriod of 30 and an entry 20 minutes ago, the end lies 10 minutes ahead. The
			// timer then gets 10 minutes remaining out of 30 in total, and the speedup branch is
			// shown.
			if (userStats.LastTime.Add(tournamentDuration).CompareTo(MainTimer.Now) > 0)
			{
				containerCompeteActions.enabled = false;
				containerSpeedupActions.enabled = true;
				
				m_timer.Script.SetTimeLeft(userStats.LastTime.Add(tournamentDuration) - MainTimer.Now, tournamentDuration, false);
				
				// The speedup price comes from the tournaments manager and is shown in the Money
				// currency.
				var speedupCost = GameObjectGameSingleton<UserProfileManager>.GetInstance().Tournaments.CalculateTournamentSpeedupCost(m_tournament);
				m_buttonNow.Script.SetLabel(Localization.Translate("IDS_TOURNAMENT_PANEL_BUTTON_NOW"), speedupCost.ToString(), Currency.Money);
				return;
			}
		}
		
		// Reached when there is no cooldown or it has expired.
		containerCompeteActions.enabled = true;
		containerSpeedupActions.enabled = false;
		
		var entryFee = m_tournament.EntryFee;
		
		var captionToSet = Localization.Translate("IDS_TOURNAMENT_PANEL_BUTTON_COMPETE");
		// The fee's runtime type picks the currency icon. An invitation fee shows no amount, and
		// any other fee type leaves the compete label as it was.
		if (entryFee is EntryFeeCoins)
			m_buttonCompete.Script.SetLabel(captionToSet, ((EntryFeeCoins)entryFee).Amount.ToString(), Currency.Coins);
		else if (entryFee is EntryFeeMoney)
			m_buttonCompete.Script.SetLabel(captionToSet, ((EntryFeeMoney)entryFee).Amount.ToString(), Currency.Money);
		else if (entryFee is EntryFeeInvitation)
			m_buttonCompete.Script.SetLabel(captionToSet, string.Empty, Currency.Invitation);
	}

	private void FillPrizesForPlace()
	{
		// The left arrow is active only above place 0 and the right arrow only below place 2.
		m_scroll.Script.SetButtonsActive(m_place > 0, m_place < 2);
		
		// Indexed by m_place: 0 is gold, 1 silver and 2 bronze.
		var medalImages = new string[] { "icon_medal_gold_big", 
										 "icon_medal_silver_big", 
										 "icon_medal_bronze_big" };
		// The medal proxy is created once and reloaded on later calls, so repeated paging does not
		// add images.
		if (m_medalImage == null)
		{
			m_medalImage = iGUIImageProxy.CreateImageProxyFromResources(medalImages[m_place], containerMedalImage);
		}
		else
		{
			m_medalImage.LoadImageFromResources(medalImages[m_place]);
		}
		
		// Prizes must hold an entry for each place the scroll can reach, which is three for full
		// paging.
		var prizeobject = m_tournament.Prizes[m_place];
		// Old prize widgets go first, so only the current place's prizes remain.
		RemoveResourcePrizes();
		// Only non-zero rewards get a widget. They are added in this order: coins, money,
		// reputation, experience, then fish species, then inventory items.
		if (prizeobject.XmlModel.Coins != 0)
		{
			AddResourcePrize(Currency.Coins, prizeobject.XmlModel.Coins);
		}
		if (prizeobject.XmlModel.Money != 0)
		{
			AddResourcePrize(Currency.Money, prizeobject.XmlModel.Money);
		}
		if (prizeobject.XmlModel.Reputation != 0)
		{
			AddResourcePrize(Currency.Reputation, prizeobject.XmlModel.Reputation);
		}
		if (prizeobject.XmlModel.Expirience != 0)
		{
			AddResourcePrize(Currency.Experience, prizeobject.XmlModel.Expirience);
		}
		
		var fishes = prizeobject.FishSpecies;
		foreach (var fish in fishes)
		{
			AddItemPrize(fish.XmlModel.Image);
		}
		
		var items = prizeobject.InventoryItems;
		foreach (var item in items)
		{
			AddItemPrize(item.Item.Image);
		}
	}
	
	private void AddResourcePrize(Currency currency, int amount)
	{
		var prize = SmartPrefab<iGUISmartPrefab_PrizeObject>.Create(containerPrizes);
		prize.Script.SetAmount(amount.ToString());
		prize.Script.SetResourceIcon(currency);
		prize.GuiElement.setPosition(new Vector2(0.5f, 0.5f));
		m_prizes.Add(prize);
		// Asserts that a single place never needs more than three prize widgets.
		Debug.Assert(m_prizes.Count <= 3);
	}
	
	private void AddItemPrize(SocialFishing.Catalog.XMLModel.Asset image)
	{
		var prize = SmartPrefab<iGUISmartPrefab_PrizeObject>.Create(containerPrizes);
		prize.Script.SetItemIcon(image);
		prize.GuiElement.setPosition(new Vector2(0.5f, 0.5f));
		m_prizes.Add(prize);
		Debug.Assert(m_prizes.Count <= 3);
	}
	
	/// <summary>
	/// Removes every widget in m_prizes, item prizes as well as resource prizes, and empties the
	/// list.
	/// </summary>
	private void RemoveResourcePrizes()
	{
		foreach (var prize in m_prizes)
		{
			containerPrizes.removeElement(prize.GuiElement);
		}
		m_prizes.Clear();
	}

	/// <summary>
	/// If the manager allows entry, the minigame launches with this tournament. Otherwise the
	/// not-enough-coins flow runs, and its callback hides the local map through m_guiDirector.
	/// </summary>
	private void Compete_clicked(SmartObjectBase sender)
	{
		if (GameObjectGameSingleton<UserProfileManager>.GetInstance().Tournaments.CanCompeteTournament(m_tournament))
		{
			LaunchMiniGame();
		}
		else
		{
			GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughCoins(
				true, () =>
				{
					m_guiDirector.HideLocalMap();
				});
		}
	}

	/// <summary>
	/// A successful speedup does not redraw anything here. The buttons refresh through Update on
	/// the next frame while the speedup container is enabled. A failed speedup starts the
	/// not-enough-money flow instead.
	/// </summary>
	private void CompeteNow_clicked(SmartObjectBase sender)
	{
		if (GameObjectGameSingleton<UserProfileManager>.GetInstance().Tournaments.CanSpeedupTournament(m_tournament))
		{
			GameObjectGameSingleton<UserProfileManager>.GetInstance().Tournaments.SpeedupTournament(m_tournament);
		}
		else
		{
			GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughMoney(
				true, () =>
				{
					m_guiDirector.HideLocalMap();
				});
		}
	}
	
	/// <summary>
	/// Unlike the location panel's launch, this one also sets Tournament on the parameters.
	/// </summary>
	private void LaunchMiniGame()
	{
		var miniGameParams = new Minigame.MiniGameParams();
		miniGameParams.Location = m_location;
		miniGameParams.SceneName = m_location.XmlModel.Scene;
		miniGameParams.Tournament = m_tournament;
		GameEventsManager.SharedInstance.OnUserWasTravelledToFishingLocation(miniGameParams.Location);
		SceneLoader.LaunchMiniGame(miniGameParams);
	}
}
