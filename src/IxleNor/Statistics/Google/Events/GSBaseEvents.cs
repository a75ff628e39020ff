/*
 * Defines one event type per tracked game action. Each constructor first gets the common fields
 * from BaseGSEvent, then adds a category (ec) and action (ea), and where the action has them, a
 * label (el) such as an item, quest or tournament name and an integer value (ev) such as an amount
 * of coins or shiners or a finishing place. Every value passes through AddParameter, so labels are
 * URL-escaped before storage. Because the parameters sit in a Dictionary filled with Add, a
 * constructor may set each key once and must not reuse a base key such as "t" or "cid", or Add
 * throws.
 */
using IxleNor.Statistics.Google.Base;

namespace IxleNor.Statistics.Google.Events
{
	/// <summary>
	/// Value is the number of shiners granted for watching the video.
	/// </summary>
	public class GSAdVideoViewed : BaseGSEvent {
		public GSAdVideoViewed(int shiners)
		{
			AddParameter ("ec", "ad");
			AddParameter("ea", "shiners_received_for_video");
			AddParameter("ev", shiners.ToString());
		}
	}
	
	/// <summary>
	/// Carries only category and action, with no label or value.
	/// </summary>
	public class GSAppLaunch : BaseGSEvent {
		public GSAppLaunch()
		{
			AddParameter ("ec", "common");
			AddParameter("ea", "launch");
		}
	}
		
	public class GSBuildingClicked : BaseGSEvent {
		/// <summary>
		/// Label is the building name as passed in; value is the coins collected from it.
		/// </summary>
		public GSBuildingClicked(string name, int coinsCollected)
		{
			AddParameter ("ec", "building");
			AddParameter("ea", "coins_received_by_collecting");
			AddParameter("el", name);
			AddParameter("ev", coinsCollected.ToString());
		}
	}
		
	/// <summary>
	/// The two served-client events share category "client" and the same label and value layout,
	/// and differ only in action, which tells coin rewards from shiner rewards.
	/// </summary>
	public class GSClientWasServedWithCoins : BaseGSEvent {
		public GSClientWasServedWithCoins(string name, int reward)
		{
			AddParameter ("ec", "client");
			AddParameter("ea", "coins_received_by_serving");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
		
	public class GSClientWasServedWithShiners : BaseGSEvent {
		public GSClientWasServedWithShiners(string name, int reward)
		{
			AddParameter ("ec", "client");
			AddParameter("ea", "shiners_received_by_serving");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
		
	/// <summary>
	/// GSFishingInFriendLake and GSFishingInStandardFriendLake differ only in action; both label
	/// the event with the given name.
	/// </summary>
	public class GSFishingInFriendLake : BaseGSEvent {
		public GSFishingInFriendLake(string name)
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "fishing");
			AddParameter("el", name);
		}
	}
		
	public class GSFishingInStandardFriendLake : BaseGSEvent {
		public GSFishingInStandardFriendLake(string name)
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "fishing_in_standard_friend");
			AddParameter("el", name);
		}
	}
		
	public class GSFishingLocationVisited : BaseGSEvent {
		public GSFishingLocationVisited(string name)
		{
			AddParameter ("ec", "fishing_location");
			AddParameter("ea", "visited");
			AddParameter("el", name);
		}
	}
		
	/// <summary>
	/// Several events share category "friend"; those given a shiners bonus report it as the value,
	/// the others carry no label or value.
	/// </summary>
	public class GSFriendInvited : BaseGSEvent {
		public GSFriendInvited()
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "invited");
		}
	}
		
	public class GSFriendRequestAccepted : BaseGSEvent {
		public GSFriendRequestAccepted(int shinersBonus)
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "shiners_received_for_accepted_request");
			AddParameter("ev", shinersBonus.ToString());
		}
	}
		
	public class GSFriendRequested : BaseGSEvent {
		public GSFriendRequested()
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "requested");
		}
	}
		
	public class GSFriendResponseFromInvited : BaseGSEvent {
		public GSFriendResponseFromInvited(int shinersBonus)
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "shiners_received_for_response_from_invited");
			AddParameter("ev", shinersBonus.ToString());
		}
	}
		
	public class GSFriendResponseFromRequested : BaseGSEvent {
		public GSFriendResponseFromRequested(int shinersBonus)
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "shiners_received_for_response_from_requested");
			AddParameter("ev", shinersBonus.ToString());
		}
	}
		
	public class GSFriendVisited : BaseGSEvent {
		public GSFriendVisited()
		{
			AddParameter ("ec", "friend");
			AddParameter("ea", "visited");
		}
	}
		
	/// <summary>
	/// The three global tournament events use the tournament name as label; the two paid joins add
	/// the entry cost, in coins or shiners, as the value.
	/// </summary>
	public class GSGlobalTournamentJoin : BaseGSEvent {
		public GSGlobalTournamentJoin(string name)
		{
			AddParameter ("ec", "global_tournament");
			AddParameter("ea", "join");
			AddParameter("el", name);
		}
	}
		
	public class GSGlobalTournamentJoinForCoins : BaseGSEvent {
		public GSGlobalTournamentJoinForCoins(string name, int coinsAmount)
		{
			AddParameter ("ec", "global_tournament");
			AddParameter("ea", "coins_spent_for_join");
			AddParameter("el", name);
			AddParameter("ev", coinsAmount.ToString());
		}
	}
		
	public class GSGlobalTournamentJoinForMoney : BaseGSEvent {
		public GSGlobalTournamentJoinForMoney(string name, int shinersAmount)
		{
			AddParameter ("ec", "global_tournament");
			AddParameter("ea", "shiners_spent_for_join");
			AddParameter("el", name);
			AddParameter("ev", shinersAmount.ToString());
		}
	}
		
	/// <summary>
	/// Label is the promo name; there is no value.
	/// </summary>
	public class GSPromoDetailsWasClicked : BaseGSEvent {
		public GSPromoDetailsWasClicked(string name)
		{
			AddParameter ("ec", "promo");
			AddParameter("ea", "details_clicked");
			AddParameter("el", name);
		}
	}
		
	/// <summary>
	/// The shop events pair an item ID label with an amount value; the action names whether coins
	/// or shiners were spent or received.
	/// </summary>
	public class GSPurchaseItemForCoins : BaseGSEvent {
		public GSPurchaseItemForCoins (string itemId, int coins)
		{
			AddParameter ("ec", "shop");
			AddParameter("ea", "coins_spent_for_purchase");
			AddParameter("el", itemId);
			AddParameter("ev", coins.ToString());
		}
	}
		
	public class GSPurchaseItemForShiners : BaseGSEvent {
		public GSPurchaseItemForShiners (string itemId, int money)
		{
			AddParameter ("ec", "shop");
			AddParameter("ea", "shiners_spent_for_purchase");
			AddParameter("el", itemId);
			AddParameter("ev", money.ToString());
		}
	}
		
	/// <summary>
	/// Uses category "iap" rather than "shop"; the amount passed as money is sent as the value.
	/// </summary>
	public class GSPurchaseShiners : BaseGSEvent {
		public GSPurchaseShiners (string itemId, int money)
		{
			AddParameter ("ec", "iap");
			AddParameter("ea", "shiners_received");
			AddParameter("el", itemId);
			AddParameter("ev", money.ToString());
		}
	}
		
	/// <summary>
	/// Quest reward events report the reward amount as the value, while a completed quest carries
	/// only its name.
	/// </summary>
	public class GSQuestCoinsReward : BaseGSEvent {
		public GSQuestCoinsReward(string name, int reward)
		{
			AddParameter ("ec", "quest");
			AddParameter("ea", "coins_received_from_reward");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
		
	public class GSQuestCompleted : BaseGSEvent {
		public GSQuestCompleted (string name)
		{
			AddParameter ("ec", "quest");
			AddParameter("ea", "completed");
			AddParameter("el", name);
		}
	}
		
	public class GSQuestConditionCompletedForMoney : BaseGSEvent {
		/// <summary>
		/// Label joins quest name and condition index with a dot, so name "q" and index 2 give
		/// "q.2", which is then escaped.
		/// </summary>
		public GSQuestConditionCompletedForMoney (string name, int questConditionIndex, int shinersAmount)
		{
			AddParameter ("ec", "quest");
			AddParameter("ea", "shiners_spent_for_condition_completing");
			AddParameter("el", string.Format ("{0}.{1}", name, questConditionIndex));
			AddParameter("ev", shinersAmount.ToString());
		}
	}
		
	public class GSQuestShinersReward : BaseGSEvent {
		public GSQuestShinersReward(string name, int reward)
		{
			AddParameter ("ec", "quest");
			AddParameter("ea", "shiners_received_from_reward");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
		
	/// <summary>
	/// Value is the finishing place, not an amount.
	/// </summary>
	public class GSRecordCompetitionResult : BaseGSEvent {
		public GSRecordCompetitionResult (int place)
		{
			AddParameter ("ec", "records");
			AddParameter("ea", "competition_result");
			AddParameter("ev", place.ToString());
		}
	}
		
	public class GSSellItemForCoins : BaseGSEvent {
		public GSSellItemForCoins(string itemId, int coins)
		{
			AddParameter ("ec", "shop");
			AddParameter("ea", "coins_received_from_selling");
			AddParameter("el", itemId);
			AddParameter("ev", coins.ToString());
		}
	}
		
	public class GSSellItemForShiners : BaseGSEvent {
		public GSSellItemForShiners (string itemId, int money)
		{
			AddParameter ("ec", "shop");
			AddParameter("ea", "shiners_received_from_selling");
			AddParameter("el", itemId);
			AddParameter("ev", money.ToString());
		}
	}
		
	/// <summary>
	/// Value is the finishing place in the named tournament.
	/// </summary>
	public class GSTournamentCompleted : BaseGSEvent {
		public GSTournamentCompleted (string name, int place)
		{
			AddParameter ("ec", "tournament");
			AddParameter("ea", "completed");
			AddParameter("el", name);
			AddParameter("ev", place.ToString());
		}
	}
		
	public class GSTournamentRewardedByCoins : BaseGSEvent {
		public GSTournamentRewardedByCoins(string name, int reward)
		{
			AddParameter ("ec", "tournament");
			AddParameter("ea", "coins_received_from_reward");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
		
	/// <summary>
	/// Shares category "tournament" with the coin reward event above and differs only in action.
	/// </summary>
	public class GSTournamentRewardedByShinsers : BaseGSEvent {
		public GSTournamentRewardedByShinsers(string name, int reward)
		{
			AddParameter ("ec", "tournament");
			AddParameter("ea", "shiners_received_from_reward");
			AddParameter("el", name);
			AddParameter("ev", reward.ToString());
		}
	}
}
