/*
 * Counts items found while clearing plants toward a quest goal, adding the length of the findings
 * array on each plant-cleared event. Every plant counts, with no filter, and the total is capped
 * at Number.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Quests
{
	public class ClearingFindingsQuestConditionController : BaseCountableQuestConditionController 
	{
		private ClearingFindingsQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.PlantWasCleared -= PlantWasCleared;
		}
		
		~ClearingFindingsQuestConditionController ()
		{
			Reset ();
		}
		
		public ClearingFindingsQuestConditionController (ClearingFindingsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.PlantWasCleared += PlantWasCleared;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [plant was cleared].
		/// </summary>
		/// <param name="plant">Plant.</param>
		/// <param name="findings">Findings.</param>
		private void PlantWasCleared (UPPlant plant, BaseInventoryItem[] findings)
		{
			if (IsConditionTrue ()) {
				return;
			}
			// A clearing with an empty findings array adds nothing and leaves the condition
			// unchanged.
			StateNumber += findings.Length;
			// For example with Number 5 and state 3, a clearing that yields 4 findings gives 7,
			// which is clamped to 5 and makes the condition ready.
			if (StateNumber > QuestConditionDescription.Number) {
				StateNumber	= QuestConditionDescription.Number;
			}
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
