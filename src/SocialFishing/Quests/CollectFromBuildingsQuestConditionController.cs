/*
 * Tracks money collected from buildings toward a quest goal, optionally only from the building
 * whose id matches the description. Which optional fields are set chooses the goal: a number of
 * collections when Count is set, a coin total when only Coins is set, or a single collection when
 * neither is.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class CollectFromBuildingsQuestConditionController : BaseCountableQuestConditionController 
	{
		private CollectFromBuildingsQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.MoneyWasCollectedFromBuilding -= MoneyWasCollectedFromBuilding;
		}
		
		~CollectFromBuildingsQuestConditionController ()
		{
			Reset ();
		}
		
		public CollectFromBuildingsQuestConditionController (CollectFromBuildingsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.MoneyWasCollectedFromBuilding += MoneyWasCollectedFromBuilding;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [money was collected from a building].
		/// </summary>
		/// <param name="building">Building.</param>
		/// <param name="coins">Collected coins.</param>
		private void MoneyWasCollectedFromBuilding (Building building, int coins)
		{
			if (IsConditionTrue ()) {
				return;
			}
			// A set Building filter rejects collections from other buildings before anything is
			// counted.
			if (QuestConditionDescription.Building != null && !QuestConditionDescription.Building.XmlModel.id.Equals(building.XmlModel.id)) {
				return;
			}
			// Count takes precedence, so when both fields are set each collection adds one and the
			// coins are not summed.
			if (QuestConditionDescription.Count != null) {
				StateNumber++;
			}
			else if (QuestConditionDescription.Coins != null) {
				StateNumber	+= coins;
				// With Coins 500 and 420 already collected, a collection of 120 gives 540, which
				// is clamped to 500 and meets the goal.
				if (QuestConditionDescription.Coins != null && StateNumber > QuestConditionDescription.Coins) {
					StateNumber = (int)QuestConditionDescription.Coins;
				}
			}
			else {
				StateNumber++;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			// Each clause matches one mode; with neither field set, any positive number is enough.
			return QuestConditionDescription.Count != null && StateNumber >= QuestConditionDescription.Count
			|| QuestConditionDescription.Coins != null && StateNumber >= QuestConditionDescription.Coins
			|| QuestConditionDescription.Count == null && QuestConditionDescription.Coins == null && StateNumber > 0;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
