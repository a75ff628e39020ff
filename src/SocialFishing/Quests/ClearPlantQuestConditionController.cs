/*
 * Counts plants the player clears toward a quest goal. When the description has an Object, only
 * plants whose slot's slot type has that id count; otherwise every cleared plant adds one. It
 * listens to the same plant-cleared event as the findings controller but counts the clearing
 * itself, not what it yielded.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Quests
{
	public class ClearPlantQuestConditionController : BaseCountableQuestConditionController 
	{
		private ClearPlantQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.PlantWasCleared -= PlantWasCleared;
		}
		
		~ClearPlantQuestConditionController ()
		{
			Reset ();
		}
		
		public ClearPlantQuestConditionController (ClearPlantQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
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
			// The match is on the slot type linked from the plant's slot, so plants in slots of
			// the same type count alike.
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals (plant.Slot.XmlModel.SlotTypeLink.id)) {
				StateNumber++;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		/// <summary>
		/// Ready once the number of matching clears reaches Number.
		/// </summary>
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
