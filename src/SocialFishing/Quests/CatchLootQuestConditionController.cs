/*
 * Counts loot caught toward a quest goal, optionally only loot caught at the fishing location
 * whose id matches the description's Object. Init subscribes from the constructor and Reset
 * detaches the handler, after which no more loot is counted.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class CatchLootQuestConditionController : BaseCountableQuestConditionController 
	{
		private CatchLootQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.LootWasCaught -= LootWasCaught;
		}
		
		~CatchLootQuestConditionController ()
		{
			Reset ();
		}
		
		public CatchLootQuestConditionController (CatchLootQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.LootWasCaught += LootWasCaught;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [loot was caught].
		/// </summary>
		/// <param name="location">Fishing location.</param>
		private void LootWasCaught (FishingLocation location)
		{
			if (IsConditionTrue ()) {
				return;
			}
			// The filter compares the location where the loot came up, the only value the event
			// passes.
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(location.XmlModel.id)) {
				StateNumber++;
			}
			// For example with Number 3 and state 2, a matching catch makes 3 and the ready
			// callback runs.
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
