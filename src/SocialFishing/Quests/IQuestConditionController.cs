namespace SocialFishing.Quests
{
	/// <summary>
	/// Tracks one quest goal of a player's quest against game events.
	/// </summary>
	public interface IQuestConditionController
	{
		bool IsConditionTrue ();

		/// <summary>
		/// Unsubscribes from game events.
		/// </summary>
		void Reset ();

		/// <summary>
		/// Marks the goal reached after the player paid for it.
		/// </summary>
		void SkipForMoney ();
	}
}
