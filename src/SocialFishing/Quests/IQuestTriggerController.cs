namespace SocialFishing.Quests
{
	/// <summary>
	/// Watches one trigger that makes a quest available.
	/// </summary>
	public interface IQuestTriggerController
	{
		bool IsConditionTrue ();

		/// <summary>
		/// Unsubscribes from game events.
		/// </summary>
		void Reset ();
	}
}
