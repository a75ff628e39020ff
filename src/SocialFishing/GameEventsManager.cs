/*
 * Central event hub for game happenings, reached through one lazily created shared instance. Every
 * event has a matching public raiser that passes its arguments unchanged to the subscribers;
 * raising with no subscribers does nothing. Producers such as building features and the quest
 * manager call the raisers, while listeners subscribe to the events. Since the hub lives for the
 * whole process, a subscriber stays referenced until it removes its handler.
 */
using System;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing
{
	/// <summary>
	/// Process-wide hub of game events. Each event X has a raiser OnX that calls the event's
	/// subscribers, if there are any; quests, analytics and screens listen here.
	/// </summary>
	public class GameEventsManager
	{
		/// <summary>
		/// The one hub instance; null until SharedInstance is first read.
		/// </summary>
		private static GameEventsManager s_instance;

		/// <summary>
		/// Private, so code outside can only reach the hub through SharedInstance.
		/// </summary>
		private GameEventsManager()
		{
		}

		public static GameEventsManager SharedInstance
		{
			get
			{
				// Created on the first read and returned unchanged afterwards, so all producers
				// and listeners meet on the same object.
				if (s_instance == null)
					s_instance = new GameEventsManager();
				return s_instance;
			}
		}

		#region Application and session

		/// <summary>
		/// QuestsManager subscribes its Init here, so each login rebuilds its quest controllers
		/// from the profile.
		/// </summary>
		public event Action UserLogin;
		public void OnUserLogin()
		{
			// The null test is needed because an event with no subscribers is null, and invoking
			// it would throw NullReferenceException; every raiser below repeats this pattern.
			if (UserLogin != null)
				UserLogin();
		}

		public event Action<bool> ApplicationPause;
		public void OnApplicationPause(bool pause)
		{
			if (ApplicationPause != null)
				ApplicationPause(pause);
		}

		public event Action NewGameDayBecame;
		public void OnNewGameDayBecame()
		{
			if (NewGameDayBecame != null)
				NewGameDayBecame();
		}

		public event Action<UPProfile> UserProfileWasUpdated;
		public void OnUserProfileWasUpdated(UPProfile profile)
		{
			if (UserProfileWasUpdated != null)
				UserProfileWasUpdated(profile);
		}

		#endregion
		#region Navigation

		public event Action CountryMapOpened;
		public void OnCountryMapOpened()
		{
			// The three map and view events carry no data; each only marks that the screen opened.
			if (CountryMapOpened != null)
				CountryMapOpened();
		}

		public event Action WorldMapOpened;
		public void OnWorldMapOpened()
		{
			if (WorldMapOpened != null)
				WorldMapOpened();
		}

		public event Action SiteViewOpened;
		public void OnSiteViewOpened()
		{
			if (SiteViewOpened != null)
				SiteViewOpened();
		}

		public event Action<FishingLocation> UserWasTravelledToFishingLocation;
		public void OnUserWasTravelledToFishingLocation(FishingLocation location)
		{
			if (UserWasTravelledToFishingLocation != null)
				UserWasTravelledToFishingLocation(location);
		}

		/// <summary>
		/// Passes only the promo title string, the one piece of promo data the hub sees.
		/// </summary>
		public event Action<string> PromoDetailsWasClicked;
		public void OnPromoDetailsWasClicked(string promoTitle)
		{
			if (PromoDetailsWasClicked != null)
				PromoDetailsWasClicked(promoTitle);
		}

		#endregion
		#region Resources and purchases

		/// <summary>
		/// Carries no amount; only the fact of the restore is passed.
		/// </summary>
		public event Action EnergyWasRestored;
		public void OnEnergyWasRestored()
		{
			if (EnergyWasRestored != null)
				EnergyWasRestored();
		}

		public event Action<int> ReputationWasRised;
		public void OnReputationWasRised(int reputation)
		{
			if (ReputationWasRised != null)
				ReputationWasRised(reputation);
		}

		/// <summary>
		/// Argument order for this and the two purchase events below: the amount received first,
		/// then the price paid and its currency.
		/// </summary>
		public event Action<int, int, Currency> CoinsWasBought;
		public void OnCoinsWasBought(int amount, int priceAmount, Currency priceCurrency)
		{
			if (CoinsWasBought != null)
				CoinsWasBought(amount, priceAmount, priceCurrency);
		}

		public event Action<int, int, Currency> ExperienceWasBought;
		public void OnExperienceWasBought(int amount, int priceAmount, Currency priceCurrency)
		{
			if (ExperienceWasBought != null)
				ExperienceWasBought(amount, priceAmount, priceCurrency);
		}

		public event Action<int, int, Currency> ReputationWasBought;
		public void OnReputationWasBought(int amount, int priceAmount, Currency priceCurrency)
		{
			if (ReputationWasBought != null)
				ReputationWasBought(amount, priceAmount, priceCurrency);
		}

		/// <summary>
		/// The purchased product is described as a Reward, with a separate label string for it.
		/// </summary>
		public event Action<Reward, string> ProductWasPurchased;
		public void OnProductWasPurchased(Reward product, string productLabel)
		{
			if (ProductWasPurchased != null)
				ProductWasPurchased(product, productLabel);
		}

		/// <summary>
		/// The int is the shiners amount tied to the viewed video.
		/// </summary>
		public event Action<int> AdVideoWasViewed;
		public void OnAdVideoWasViewed(int shiners)
		{
			if (AdVideoWasViewed != null)
				AdVideoWasViewed(shiners);
		}

		#endregion
		#region Buildings and clients

		public event Action<Building> BuildingWasBuilt;
		public void OnBuildingWasBuilt(Building building)
		{
			if (BuildingWasBuilt != null)
				BuildingWasBuilt(building);
		}

		public event Action<Building> BuildingWasUpgraded;
		public void OnBuildingWasUpgraded(Building building)
		{
			if (BuildingWasUpgraded != null)
				BuildingWasUpgraded(building);
		}

		/// <summary>
		/// Sale events for buildings, inventory and fish share one shape: the sold thing, then the
		/// price and the currency received.
		/// </summary>
		public event Action<Building, int, Currency> BuildingWasSold;
		public void OnBuildingWasSold(Building building, int price, Currency currency)
		{
			if (BuildingWasSold != null)
				BuildingWasSold(building, price, currency);
		}

		/// <summary>
		/// CoinsIncomeBuildingFeature.GatherResources raises this with the building's info and the
		/// whole-number coins it just gathered, after its energy and experience changes.
		/// </summary>
		public event Action<Building, int> MoneyWasCollectedFromBuilding;
		public void OnMoneyWasCollectedFromBuilding(Building building, int coins)
		{
			if (MoneyWasCollectedFromBuilding != null)
				MoneyWasCollectedFromBuilding(building, coins);
		}

		/// <summary>
		/// Unlike coin collection, bait collection passes no building and no amount.
		/// </summary>
		public event Action BaitsWasCollectedFromBuilding;
		public void OnBaitsWasCollectedFromBuilding()
		{
			if (BaitsWasCollectedFromBuilding != null)
				BaitsWasCollectedFromBuilding();
		}

		/// <summary>
		/// Findings is forwarded as the caller passes it, so listeners get the same array, or null
		/// if that is what was sent.
		/// </summary>
		public event Action<UPPlant, BaseInventoryItem[]> PlantWasCleared;
		public void OnPlantWasCleared(UPPlant plant, BaseInventoryItem[] findings)
		{
			if (PlantWasCleared != null)
				PlantWasCleared(plant, findings);
		}

		public event Action<ClientType, Reward> ClientWasServed;
		public void OnClientWasServed(ClientType client, Reward reward)
		{
			if (ClientWasServed != null)
				ClientWasServed(client, reward);
		}

		#endregion
		#region Lakes

		public event Action<Lake> LakeWasBought;
		public void OnLakeWasBought(Lake lake)
		{
			if (LakeWasBought != null)
				LakeWasBought(lake);
		}

		/// <summary>
		/// FishAddedToLake and RemoveFishFromLake both pair the lake with the species concerned.
		/// </summary>
		public event Action<Lake, FishSpecies> FishAddedToLake;
		public void OnFishAddedToLake(Lake lake, FishSpecies fishSpecies)
		{
			if (FishAddedToLake != null)
				FishAddedToLake(lake, fishSpecies);
		}

		public event Action<Lake, FishSpecies> RemoveFishFromLake;
		public void OnRemoveFishFromLake(Lake lake, FishSpecies fishSpecies)
		{
			if (RemoveFishFromLake != null)
				RemoveFishFromLake(lake, fishSpecies);
		}

		public event Action<FishSpeciesCollection> FishSpeciesCollectionWasCompleted;
		public void OnFishSpeciesCollectionWasCompleted(FishSpeciesCollection collection)
		{
			if (FishSpeciesCollectionWasCompleted != null)
				FishSpeciesCollectionWasCompleted(collection);
		}

		#endregion
		#region Fishing

		/// <summary>
		/// Ten arguments in fixed order: species, trophy flag, roe flag, weight, location, then the
		/// tackle (lure, baits, fish foods, reel and line, rod); a new subscriber must match all
		/// ten types exactly.
		/// </summary>
		public event Action<FishSpecies, bool, bool, float, FishingLocation, Lure, Baits, FishFood[], ReelAndLine, Rod> FishWasCaught;
		public void OnFishWasCaught(FishSpecies fishSpecies, bool isFishTrophy, bool withRoe, float fishWeight, FishingLocation location, Lure lure, Baits baits, FishFood[] fishFoods, ReelAndLine reelAndLine, Rod rod)
		{
			if (FishWasCaught != null)
				FishWasCaught(fishSpecies, isFishTrophy, withRoe, fishWeight, location, lure, baits, fishFoods, reelAndLine, rod);
		}

		/// <summary>
		/// Carries no data, unlike FishWasCaught; listeners learn only that a fish got away.
		/// </summary>
		public event Action FishWasEscaped;
		public void OnFishWasEscaped()
		{
			if (FishWasEscaped != null)
				FishWasEscaped();
		}

		public event Action<FishingLocation> LootWasCaught;
		public void OnLootWasCaught(FishingLocation location)
		{
			if (LootWasCaught != null)
				LootWasCaught(location);
		}

		public event Action<LootsCollection> LootsCollectionWasCompleted;
		public void OnLootsCollectionWasCompleted(LootsCollection lootsCollection)
		{
			if (LootsCollectionWasCompleted != null)
				LootsCollectionWasCompleted(lootsCollection);
		}

		/// <summary>
		/// A single FishFood, unlike the array that FishWasCaught carries.
		/// </summary>
		public event Action<FishFood> FishFoodWasUsed;
		public void OnFishFoodWasUsed(FishFood fishFood)
		{
			if (FishFoodWasUsed != null)
				FishFoodWasUsed(fishFood);
		}

		#endregion
		#region Inventory

		public event Action<UPBaseItem> InventoryWasBought;
		public void OnInventoryWasBought(UPBaseItem item)
		{
			if (InventoryWasBought != null)
				InventoryWasBought(item);
		}

		public event Action<UPBaseItem, int, Currency> InventoryWasSold;
		public void OnInventoryWasSold(UPBaseItem item, int price, Currency currency)
		{
			if (InventoryWasSold != null)
				InventoryWasSold(item, price, currency);
		}

		public event Action ItemWasFixed;
		public void OnItemWasFixed()
		{
			if (ItemWasFixed != null)
				ItemWasFixed();
		}

		/// <summary>
		/// Buying a species passes only the catalog FishSpecies and no price, unlike the sale
		/// events.
		/// </summary>
		public event Action<FishSpecies> FishSpeciesWasBought;
		public void OnFishSpeciesWasBought(FishSpecies fishSpecies)
		{
			if (FishSpeciesWasBought != null)
				FishSpeciesWasBought(fishSpecies);
		}

		/// <summary>
		/// UPFish is the profile's fish, as opposed to the catalog FishSpecies used by the catch
		/// and lake events.
		/// </summary>
		public event Action<UPFish, int, Currency> FishWereSold;
		public void OnFishWereSold(UPFish fish, int price, Currency currency)
		{
			if (FishWereSold != null)
				FishWereSold(fish, price, currency);
		}

		public event Action<UPLargeStockOfFishes> ReceviedLargeStockOfFishes;
		public void OnReceviedLargeStockOfFishes(UPLargeStockOfFishes fishStock)
		{
			if (ReceviedLargeStockOfFishes != null)
				ReceviedLargeStockOfFishes(fishStock);
		}

		public event Action<UPLargeStockOfFishes, int, Currency> LargeStockOfFishWereSold;
		public void OnLargeStockOfFishWereSold(UPLargeStockOfFishes fishStock, int price, Currency currency)
		{
			if (LargeStockOfFishWereSold != null)
				LargeStockOfFishWereSold(fishStock, price, currency);
		}

		public event Action<TournamentInvitation> InvitationWasReceived;
		public void OnInvitationWasReceived(TournamentInvitation invitation)
		{
			if (InvitationWasReceived != null)
				InvitationWasReceived(invitation);
		}

		#endregion
		#region Friends

		public event Action HaveNewFriend;
		public void OnHaveNewFriend()
		{
			if (HaveNewFriend != null)
				HaveNewFriend();
		}

		public event Action<UPFriend> VisitFriend;
		public void OnVisitFriend(UPFriend friend)
		{
			if (VisitFriend != null)
				VisitFriend(friend);
		}

		/// <summary>
		/// Takes a UPUser, not a UPFriend like VisitFriend and HelpFriendInBuildings, so a listener
		/// must not assume friend-only members.
		/// </summary>
		public event Action<UPUser, FishingLocation> FishingInFriendLake;
		public void OnFishingInFriendLake(UPUser friend, FishingLocation location)
		{
			if (FishingInFriendLake != null)
				FishingInFriendLake(friend, location);
		}

		public event Action<UPFriend> HelpFriendInBuildings;
		public void OnHelpFriendInBuildings(UPFriend friend)
		{
			if (HelpFriendInBuildings != null)
				HelpFriendInBuildings(friend);
		}

		/// <summary>
		/// The gift and help events from here to HurryByAskingHelp pass no data at all.
		/// </summary>
		public event Action GiftWasSend;
		public void OnGiftWasSend()
		{
			if (GiftWasSend != null)
				GiftWasSend();
		}

		public event Action HelpWasAsked;
		public void OnHelpWasAsked()
		{
			if (HelpWasAsked != null)
				HelpWasAsked();
		}

		public event Action HurryByAskingHelp;
		public void OnHurryByAskingHelp()
		{
			if (HurryByAskingHelp != null)
				HurryByAskingHelp();
		}

		/// <summary>
		/// Passes the whole request object; the acceptance event below passes only an int.
		/// </summary>
		public event Action<UPFriendRequest> FriendRequestWasSent;
		public void OnFriendRequestWasSent(UPFriendRequest request)
		{
			if (FriendRequestWasSent != null)
				FriendRequestWasSent(request);
		}

		public event Action<int> FriendRequestWasAccepted;
		public void OnFriendRequestWasAccepted(int shinersBonus)
		{
			if (FriendRequestWasAccepted != null)
				FriendRequestWasAccepted(shinersBonus);
		}

		public event Action<UPFriend, int> FriendWasResponded;
		public void OnFriendWasResponded(UPFriend friend, int shinersReward)
		{
			if (FriendWasResponded != null)
				FriendWasResponded(friend, shinersReward);
		}

		#endregion
		#region Records, tournaments and quests

		/// <summary>
		/// The owner's record result and the friend variant below differ only in the person type,
		/// UPUser versus UPFriend.
		/// </summary>
		public event Action<UPUser, int> RecordCompetitionResultReceived;
		public void OnRecordCompetitionResultReceived(UPUser owner, int place)
		{
			if (RecordCompetitionResultReceived != null)
				RecordCompetitionResultReceived(owner, place);
		}

		public event Action<UPFriend, int> FriendRecordCompetitionResultReceived;
		public void OnFriendRecordCompetitionResultReceived(UPFriend friend, int place)
		{
			if (FriendRecordCompetitionResultReceived != null)
				FriendRecordCompetitionResultReceived(friend, place);
		}

		/// <summary>
		/// Joined, won and ended all carry the catalog Tournament; a global tournament is joined
		/// through GlobalTournamentJoin instead.
		/// </summary>
		public event Action<Tournament> TournamentWasJoined;
		public void OnTournamentWasJoined(Tournament tournament)
		{
			if (TournamentWasJoined != null)
				TournamentWasJoined(tournament);
		}

		public event Action<Tournament> TournamentWasWon;
		public void OnTournamentWasWon(Tournament tournament)
		{
			if (TournamentWasWon != null)
				TournamentWasWon(tournament);
		}

		/// <summary>
		/// Carries the final place as well, which TournamentWasWon does not.
		/// </summary>
		public event Action<Tournament, int> TournamentWasEnded;
		public void OnTournamentWasEnded(Tournament tournament, int place)
		{
			if (TournamentWasEnded != null)
				TournamentWasEnded(tournament, place);
		}

		/// <summary>
		/// Identified by a name string, a price and a currency rather than by a catalog Tournament
		/// object.
		/// </summary>
		public event Action<string, int, Currency> GlobalTournamentJoin;
		public void OnGlobalTournamentJoin(string name, int price, Currency currency)
		{
			if (GlobalTournamentJoin != null)
				GlobalTournamentJoin(name, price, currency);
		}

		/// <summary>
		/// QuestsManager raises this after the quest has been moved to the completed list, rewarded
		/// and saved, and before its prize screen is queued.
		/// </summary>
		public event Action<Quest> QuestCompleted;
		public void OnQuestCompleted(Quest quest)
		{
			if (QuestCompleted != null)
				QuestCompleted(quest);
		}

		/// <summary>
		/// QuestsManager.SkipCondition raises this after taking the money, with the condition's
		/// index among the quest's enabled conditions and the price paid, before it calls
		/// SkipForMoney.
		/// </summary>
		public event Action<Quest, int, int> QuestConditionCompletedForMoney;
		public void OnQuestConditionCompletedForMoney(Quest quest, int conditionIndex, int shinersAmount)
		{
			if (QuestConditionCompletedForMoney != null)
				QuestConditionCompletedForMoney(quest, conditionIndex, shinersAmount);
		}

		#endregion
	}
}
