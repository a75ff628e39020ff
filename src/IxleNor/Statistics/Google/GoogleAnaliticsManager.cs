/*
 * Turns game events into analytics hits. SubscribeForGameEvents attaches one private handler to
 * each event of the shared GameEventsManager. Each handler picks an event class, often by checking
 * a cost, a reward or a currency, and passes it to SendEvent. SendEvent takes the event's
 * parameter dictionary, merges in any dimension parameters, and hands the result to the shared
 * RequestSender for posting. The handlers call GetInstance rather than using this, so every send
 * goes through the one lazily created manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor.Statistics.Google.Base;
using IxleNor.Statistics.Google.Dimensions;
using IxleNor.Statistics.Google.Events;
using IxleNor.Statistics.Google.Transport;
using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using log4net;

namespace IxleNor.Statistics.Google
{
    public class GoogleAnaliticsManager
    {
        private static ILog LOG = LogManager.GetLogger( typeof( GoogleAnaliticsManager ) );
        /// <summary>
        /// Created lazily by GetInstance and then reused by every handler and caller.
        /// </summary>
        private static GoogleAnaliticsManager _instance = null;

        public static GoogleAnaliticsManager GetInstance() {
            if ( _instance == null )
                _instance = new GoogleAnaliticsManager();

            return _instance;
        }

        /// <summary>
        /// Forwards the event's parameters as they are, without any dimension parameters.
        /// </summary>
        public void SendEvent( IGSEvent evnt ) {
            RequestSender.GetInstance().SendEvent( evnt.GetParameters() );
        }

        /// <summary>
        /// Copies the event parameters so the event's own dictionary is never changed, then folds
        /// in each dimension in array order. Union removes identical key/value pairs, but a key
        /// that appears with two different values makes ToDictionary throw ArgumentException. For
        /// example, event {a=1} with dimension {a=1,b=2} gives {a=1,b=2}, while a dimension {a=3}
        /// throws. A null dimensions array makes Array.ForEach throw.
        /// </summary>
        public void SendEvent( IGSEvent evnt, IGSDimension[] dimensions ) {
            Dictionary<string, string> parameters = new Dictionary<string, string>( evnt.GetParameters() );
            Array.ForEach( dimensions, ( dim ) => {
                parameters = parameters.Union( dim.GetParameters() ).ToDictionary( arg => arg.Key, arg => arg.Value );
            } );

            RequestSender.GetInstance().SendEvent( parameters );
        }

		/// <summary>
		/// Only adds handlers and never removes them, so calling this twice attaches every handler
		/// twice and each game event is then sent twice.
		/// </summary>
		public void SubscribeForGameEvents() 
		{
			SocialFishing.GameEventsManager.SharedInstance.UserLogin += UserLogin;
			SocialFishing.GameEventsManager.SharedInstance.ApplicationPause += ApplicationPause;
			SocialFishing.GameEventsManager.SharedInstance.ProductWasPurchased += ProductWasPurchased;
			SocialFishing.GameEventsManager.SharedInstance.InventoryWasBought += InventoryWasBought;
			SocialFishing.GameEventsManager.SharedInstance.LakeWasBought += LakeWasBought;
			SocialFishing.GameEventsManager.SharedInstance.FishSpeciesWasBought += FishSpeciesWasBought;
			SocialFishing.GameEventsManager.SharedInstance.BuildingWasBuilt += BuildingWasBuilt;
			SocialFishing.GameEventsManager.SharedInstance.BuildingWasSold += BuildingWasSold;
			SocialFishing.GameEventsManager.SharedInstance.CoinsWasBought += CoinsWasBought;
			SocialFishing.GameEventsManager.SharedInstance.ReputationWasBought += ReputationWasBought;
			SocialFishing.GameEventsManager.SharedInstance.ExperienceWasBought += ExperienceWasBought;
			SocialFishing.GameEventsManager.SharedInstance.TournamentWasEnded += TournamentWasEnded;
			SocialFishing.GameEventsManager.SharedInstance.QuestCompleted += QuestCompleted;
			SocialFishing.GameEventsManager.SharedInstance.QuestConditionCompletedForMoney += QuestConditionCompletedForMoney;
			SocialFishing.GameEventsManager.SharedInstance.AdVideoWasViewed += AdVideoWasViewed;
			SocialFishing.GameEventsManager.SharedInstance.MoneyWasCollectedFromBuilding += MoneyWasCollectedFromBuilding;
			SocialFishing.GameEventsManager.SharedInstance.ClientWasServed += ClientWasServed;
			SocialFishing.GameEventsManager.SharedInstance.InventoryWasSold += InventoryWasSold;
			SocialFishing.GameEventsManager.SharedInstance.LargeStockOfFishWereSold += LargeStockOfFishWereSold;
			SocialFishing.GameEventsManager.SharedInstance.FishWereSold += FishWereSold;
			SocialFishing.GameEventsManager.SharedInstance.VisitFriend += VisitFriend;
			SocialFishing.GameEventsManager.SharedInstance.FriendRequestWasAccepted += FriendRequestWasAccepted;
			SocialFishing.GameEventsManager.SharedInstance.FriendRequestWasSent += FriendRequestWasSent;
			SocialFishing.GameEventsManager.SharedInstance.FriendWasResponded += FriendWasResponded;
			SocialFishing.GameEventsManager.SharedInstance.RecordCompetitionResultReceived += RecordCompetitionResultReceived;
			SocialFishing.GameEventsManager.SharedInstance.FishingInFriendLake += FishingInFriendLake;
			SocialFishing.GameEventsManager.SharedInstance.PromoDetailsWasClicked += PromoDetailsWasClicked;
			SocialFishing.GameEventsManager.SharedInstance.UserWasTravelledToFishingLocation += UserWasTravelledToFishingLocation;
			SocialFishing.GameEventsManager.SharedInstance.GlobalTournamentJoin += GlobalTournamentJoin;
		}

		/// <summary>
		/// Sets the analytics client id to the profile's user id before the app-launch event is
		/// built and sent. This runs on login and again on every resume.
		/// </summary>
		private void UserLogin() {
			GoogleAnaliticsConfiguration.GetInstance().ClientId = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetUserID();
			// These nine dimensions are attached only to the app-launch event; every other handler
			// sends plain events.
			IGSDimension[] dimensions = { new GSCurrentUserLevel(), new GSRegistrationDate(), new GSPaidUser(), new GSShinersBought(), new GSGender(), new GSAgeRange(), new GSCoinsRange(), new GSPlatform(), new GSGuestUser() };
			GetInstance().SendEvent( new GSAppLaunch(), dimensions );
		}

		/// <summary>
		/// A false pause value means the application resumed. The IsInitialized check keeps
		/// UserLogin from reading a user id before the profile is ready.
		/// </summary>
		private void ApplicationPause( bool pause ) {
			if ( !pause && GameObjectGameSingleton<UserProfileManager>.GetInstance().IsInitialized() ) {
			    UserLogin();
			}
		}

		/// <summary>
		/// Only purchases that grant Money are reported; a product whose reward has Money 0 sends
		/// nothing.
		/// </summary>
		private void ProductWasPurchased( Reward product, string productLabel ) {
			if ( product.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSPurchaseShiners( productLabel, product.XmlModel.Money ) );
		}

		/// <summary>
		/// Coins take precedence. With Coins 100 and Money 5, only the coins event with 100 is
		/// sent; with both at 0, nothing is sent.
		/// </summary>
		private void InventoryWasBought( UPBaseItem item ) {
			if ( item.BaseItemType.Cost.XmlModel.Coins > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForCoins( item.BaseItemType.ID, item.BaseItemType.Cost.XmlModel.Coins ) );
			else if ( item.BaseItemType.Cost.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForShiners( item.BaseItemType.ID, item.BaseItemType.Cost.XmlModel.Money ) );
		}

		/// <summary>
		/// Same coin-first rule as InventoryWasBought, keyed by the lake's id.
		/// </summary>
		private void LakeWasBought( Lake lake ) {
			if ( lake.Cost.XmlModel.Coins > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForCoins( lake.XmlModel.id, lake.Cost.XmlModel.Coins ) );
			else if ( lake.Cost.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForShiners( lake.XmlModel.id, lake.Cost.XmlModel.Money ) );
		}

		/// <summary>
		/// Same coin-first rule, but the price comes from the species' BuyingPrice.Cost.
		/// </summary>
		private void FishSpeciesWasBought( FishSpecies fishSpecies ) {
			if ( fishSpecies.XmlModel.BuyingPrice.Cost.Coins > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForCoins( fishSpecies.XmlModel.id, fishSpecies.XmlModel.BuyingPrice.Cost.Coins ) );
			else if ( fishSpecies.XmlModel.BuyingPrice.Cost.Money > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForShiners( fishSpecies.XmlModel.id, fishSpecies.XmlModel.BuyingPrice.Cost.Money ) );
		}

		/// <summary>
		/// Same coin-first rule, keyed by the building's id.
		/// </summary>
		private void BuildingWasBuilt( Building building ) {
			if ( building.Cost.XmlModel.Coins > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForCoins( building.XmlModel.id, building.Cost.XmlModel.Coins ) );
			else if ( building.Cost.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSPurchaseItemForShiners( building.XmlModel.id, building.Cost.XmlModel.Money ) );
		}
        
		/// <summary>
		/// The item id encodes the amount bought: amount 500 gives "coins.500". Currencies other
		/// than Coins and Money are dropped without logging, and an amount of 0 or less sends
		/// nothing.
		/// </summary>
		private void CoinsWasBought( int amount, int priceAmount, iGUI.Currency priceCurrency ) {
			if ( amount > 0 ) {
				if ( priceCurrency == iGUI.Currency.Coins )
					GetInstance().SendEvent( new GSPurchaseItemForCoins( "coins." + amount, priceAmount ) );
				else if ( priceCurrency == iGUI.Currency.Money )
					GetInstance().SendEvent( new GSPurchaseItemForShiners( "coins." + amount, priceAmount ) );
			}
		}

		/// <summary>
		/// Same scheme as CoinsWasBought with the "reputation." prefix.
		/// </summary>
		private void ReputationWasBought( int amount, int priceAmount, iGUI.Currency priceCurrency ) {
			if ( amount > 0 ) {
				if ( priceCurrency == iGUI.Currency.Coins )
					GetInstance().SendEvent( new GSPurchaseItemForCoins( "reputation." + amount, priceAmount ) );
				else if ( priceCurrency == iGUI.Currency.Money )
					GetInstance().SendEvent( new GSPurchaseItemForShiners( "reputation." + amount, priceAmount ) );
			}
		}

		/// <summary>
		/// Same scheme as CoinsWasBought with the "experience." prefix.
		/// </summary>
		private void ExperienceWasBought( int amount, int priceAmount, iGUI.Currency priceCurrency ) {
			if ( amount > 0 ) {
				if ( priceCurrency == iGUI.Currency.Coins )
					GetInstance().SendEvent( new GSPurchaseItemForCoins( "experience." + amount, priceAmount ) );
				else if ( priceCurrency == iGUI.Currency.Money )
					GetInstance().SendEvent( new GSPurchaseItemForShiners( "experience." + amount, priceAmount ) );
			}
		}

		/// <summary>
		/// The completion event is always sent, even when no prize matches the place.
		/// </summary>
		private void TournamentWasEnded( Tournament tournament, int place ) {
			GetInstance().SendEvent( new GSTournamentCompleted( tournament.XmlModel.id, place ) );

			// place is used directly as a zero-based index into Prizes. With three prizes, places
			// 0 to 2 read a reward and place 3 sends no reward events.
			if ( place < tournament.Prizes.Length ) {
				Reward reward = tournament.Prizes[place];
				// Unlike purchases, a reward with both Money and Coins sends both events.
				if ( reward.XmlModel.Money > 0 )
					GetInstance().SendEvent( new GSTournamentRewardedByShinsers( tournament.XmlModel.id, reward.XmlModel.Money ) );

				if ( reward.XmlModel.Coins > 0 )
					GetInstance().SendEvent( new GSTournamentRewardedByCoins( tournament.XmlModel.id, reward.XmlModel.Coins ) );
			}
		}

		/// <summary>
		/// The completion event goes out before the reward events.
		/// </summary>
		private void QuestCompleted( Quest quest ) {
			GetInstance().SendEvent( new GSQuestCompleted( quest.XmlModel.id ) );
			ProcessQuestReward( quest );
		}

		private void QuestConditionCompletedForMoney( Quest quest, int questConditionIndex, int shinersAmount ) {
			GetInstance().SendEvent( new GSQuestConditionCompletedForMoney( quest.XmlModel.id, questConditionIndex, shinersAmount ) );
		}

		/// <summary>
		/// Money and coin rewards are reported independently, so a quest can produce two reward
		/// events.
		/// </summary>
		private void ProcessQuestReward( Quest quest ) {
			if ( quest.Reward.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSQuestShinersReward( quest.XmlModel.id, quest.Reward.XmlModel.Money ) );
			if ( quest.Reward.XmlModel.Coins > 0 )
				GetInstance().SendEvent( new GSQuestCoinsReward( quest.XmlModel.id, quest.Reward.XmlModel.Coins ) );
		}

		private void AdVideoWasViewed( int shiners ) {
			GetInstance().SendEvent( new GSAdVideoViewed( shiners ) );
		}

		/// <summary>
		/// The coins collected from the building are reported under GSBuildingClicked.
		/// </summary>
		private void MoneyWasCollectedFromBuilding( Building building, int coins ) {
			GetInstance().SendEvent( new GSBuildingClicked( building.XmlModel.id, coins ) );
		}

		/// <summary>
		/// Both reward parts can be sent for one served client.
		/// </summary>
		private void ClientWasServed( ClientType client, Reward reward ) {
			if ( reward.XmlModel.Money > 0 )
				GetInstance().SendEvent( new GSClientWasServedWithShiners( client.XmlModel.id, reward.XmlModel.Money ) );

			if ( reward.XmlModel.Coins > 0 )
				GetInstance().SendEvent( new GSClientWasServedWithCoins( client.XmlModel.id, reward.XmlModel.Coins ) );
		}

		/// <summary>
		/// An unexpected currency is only logged; no event is sent for it.
		/// </summary>
		private void InventoryWasSold( UPBaseItem item, int price, iGUI.Currency currency ) {
			if ( currency == iGUI.Currency.Coins )
				GetInstance().SendEvent( new GSSellItemForCoins( item.BaseItemType.ID, price ) );
			else if ( currency == iGUI.Currency.Money )
				GetInstance().SendEvent( new GSSellItemForShiners( item.BaseItemType.ID, price ) );
			else
				LOG.Error( "Unexpected currency at InventoryWasSold: " + currency );
		}

		/// <summary>
		/// Prefixing the species id with "fish_stock." keeps stock sales apart from single-fish
		/// sales, which use the bare species id.
		/// </summary>
		private void LargeStockOfFishWereSold( UPLargeStockOfFishes fishStock, int price, iGUI.Currency currency ) {
			if ( currency == iGUI.Currency.Coins )
				GetInstance().SendEvent( new GSSellItemForCoins( "fish_stock." + fishStock.Species.XmlModel.id, price ) );
			else if ( currency == iGUI.Currency.Money )
				GetInstance().SendEvent( new GSSellItemForShiners( "fish_stock." + fishStock.Species.XmlModel.id, price ) );
			else
				LOG.Error( "Unexpected currency at LargeStockOfFishWereSold: " + currency );
		}

		private void BuildingWasSold( Building building, int price, iGUI.Currency currency ) {
			if ( currency == iGUI.Currency.Coins )
				GetInstance().SendEvent( new GSSellItemForCoins( building.XmlModel.id, price ) );
			else if ( currency == iGUI.Currency.Money )
				GetInstance().SendEvent( new GSSellItemForShiners( building.XmlModel.id, price ) );
			else
				LOG.Error( "Unexpected currency at BuildingWasSold: " + currency );
		}

		private void FishWereSold( UPFish fish, int price, iGUI.Currency currency ) {
			if ( currency == iGUI.Currency.Coins )
				GetInstance().SendEvent( new GSSellItemForCoins( fish.Species.XmlModel.id, price ) );
			else if ( currency == iGUI.Currency.Money )
				GetInstance().SendEvent( new GSSellItemForShiners( fish.Species.XmlModel.id, price ) );
			else
				LOG.Error( "Unexpected currency at FishWereSold: " + currency );
		}

		/// <summary>
		/// The friend argument is unused; the event carries no friend identity.
		/// </summary>
		private void VisitFriend( UPFriend friend ) {
			GetInstance().SendEvent( new GSFriendVisited() );
		}

		/// <summary>
		/// IsInvited selects between an invitation and an ordinary friend request.
		/// </summary>
		private void FriendRequestWasSent( UPFriendRequest request ) {
			if ( request.IsInvited ) {
				GetInstance().SendEvent( new GSFriendInvited() );
			} else {
				GetInstance().SendEvent( new GSFriendRequested() );
			}
		}

		private void FriendRequestWasAccepted( int shinersBonus ) {
			GetInstance().SendEvent( new GSFriendRequestAccepted( shinersBonus ) );
		}

		/// <summary>
		/// The reward amount is reported under the event that matches how the friend was added.
		/// </summary>
		private void FriendWasResponded( UPFriend friend, int shinersReward ) {
			if ( friend.IsInvited ) {
				GetInstance().SendEvent( new GSFriendResponseFromInvited( shinersReward ) );
			} else {
				GetInstance().SendEvent( new GSFriendResponseFromRequested( shinersReward ) );
			}
		}

		/// <summary>
		/// Only the place is reported; the friend argument is unused.
		/// </summary>
		private void RecordCompetitionResultReceived( UPUser friend, int place ) {
			GetInstance().SendEvent( new GSRecordCompetitionResult( place ) );
		}

		private void FishingInFriendLake( UPUser friend, FishingLocation fishingLocation ) {
			string friendId = friend.UserId;
			// The standard-friend id is read from the catalog constants on each call and compared
			// with the friend's id by ordinal string equality.
			if ( friendId.Equals( CatalogManager.Shared.ConstantsManager.GetStringConstant( "const.standard_friend_id" ) ) ) {
				GetInstance().SendEvent( new GSFishingInStandardFriendLake( fishingLocation.XmlModel.id ) );
			} else {
				GetInstance().SendEvent( new GSFishingInFriendLake( fishingLocation.XmlModel.id ) );
			}
		}

		private void PromoDetailsWasClicked( string name ) {
			GetInstance().SendEvent( new GSPromoDetailsWasClicked( name ) );
		}

		private void UserWasTravelledToFishingLocation( FishingLocation fishingLocation ) {
			GetInstance().SendEvent( new GSFishingLocationVisited( fishingLocation.XmlModel.id ) );
		}

		/// <summary>
		/// Only a positive price selects a paid variant; a price of 0 or below sends the free join
		/// event with just the name. An unexpected currency with a positive price is only logged.
		/// </summary>
		private void GlobalTournamentJoin( string name, int price, iGUI.Currency currency ) {
			if ( price > 0 ) {
				if ( currency == iGUI.Currency.Coins )
					GetInstance().SendEvent( new GSGlobalTournamentJoinForCoins( name, price ) );
				else if ( currency == iGUI.Currency.Money )
					GetInstance().SendEvent( new GSGlobalTournamentJoinForMoney( name, price ) );
				else
					LOG.Error( "Unexpected currency at GlobalTournamentJoin: " + currency );
			} else {
				GetInstance().SendEvent( new GSGlobalTournamentJoin( name ) );
			}
		}
    }
}
