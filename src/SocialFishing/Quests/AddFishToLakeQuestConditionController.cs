/*
 * Marks a quest condition done when a fish is added to a lake, filtered by the required lake and
 * species when those are set. The constructor subscribes to the add event, and Reset, also called
 * by the finalizer, unsubscribes.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Common;

namespace SocialFishing.Quests
{
	public class AddFishToLakeQuestConditionController : BaseQuestConditionController
	{	
		private AddFishToLakeQC QuestConditionDescription;
		
		public AddFishToLakeQuestConditionController(AddFishToLakeQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state):base(questConditionDescription, conditionReady, conditionUpdated, state)
		{	
			QuestConditionDescription = questConditionDescription;
			Init();
		}
		
		public override void Reset(){
			GameEventsManager.SharedInstance.FishAddedToLake -= FishAddedToLake;
		}		
		~AddFishToLakeQuestConditionController(){
			Reset();
		}
		public void Init ()
		{
			GameEventsManager.SharedInstance.FishAddedToLake += FishAddedToLake;
		}
		private void FishAddedToLake(Lake lake, FishSpecies fishSpecies)
		{
			if (IsConditionTrue()) {
				return;
			}
			
			// A null lake or species in the description matches anything. Both filters must pass
			// for the fish to count.
			if (QuestConditionDescription.Lake == null || QuestConditionDescription.Lake.XmlModel.id.Equals (lake.XmlModel.id)) {
				if (QuestConditionDescription.FishSpecies == null || QuestConditionDescription.FishSpecies.XmlModel.id.Equals(fishSpecies.XmlModel.id)) {
					++StateNumber;
				}
				
			}
			
			if (IsConditionTrue()) {
				ConditionReady();
			}
		}

		#region IQuestConditionController implementation
		/// <summary>
		/// A single matching addition is enough to complete the condition.
		/// </summary>
		public override bool IsConditionTrue ()
		{
			return StateNumber > 0;
		}
		#endregion
		
		public override string ToString ()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
