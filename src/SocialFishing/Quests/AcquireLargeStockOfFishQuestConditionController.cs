/*
 * Counts fish received in large stocks toward a quest target. The constructor subscribes to the
 * stock event, and Reset, also called by the finalizer, unsubscribes. A stock of the required
 * species, or of any species when none is set, adds its count. The total is capped at the target,
 * and reaching the target reports the condition ready.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using System;
using IxleNor;

namespace SocialFishing.Quests
{
	public class AcquireLargeStockOfFishQuestConditionController : BaseCountableQuestConditionController
	{
		private AcquireLargeStockOfFishQC QuestConditionDescription;

		public AcquireLargeStockOfFishQuestConditionController(AcquireLargeStockOfFishQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state):base(questConditionDescription, conditionReady, conditionUpdated, state)
		{	
			QuestConditionDescription = questConditionDescription;
			Init();
		}
		
		public override void Reset(){
			GameEventsManager.SharedInstance.ReceviedLargeStockOfFishes -= ReceviedLargeStockOfFishes;
		}		
		~AcquireLargeStockOfFishQuestConditionController(){
			Reset();
		}
		public void Init ()
		{
			GameEventsManager.SharedInstance.ReceviedLargeStockOfFishes += ReceviedLargeStockOfFishes;
		}	
		
		private void ReceviedLargeStockOfFishes(UPLargeStockOfFishes fishStock)
		{
			// Once the target is met, further stocks are ignored, so ConditionReady is not raised
			// again.
			if (IsConditionTrue()) {
				return;
			}
			
			if (QuestConditionDescription.Object == null || fishStock.Species.XmlModel.id.Equals(QuestConditionDescription.Object.XmlModel.id)) {
                StateNumber += fishStock.Count;
				
			}

            // Example: with a target of 10 and a count of 7, a stock of 5 gives 12, which is
            // stored as 10.
            if (StateNumber > QuestConditionDescription.Number)
            {
                StateNumber = QuestConditionDescription.Number;
            }

			if (IsConditionTrue()) {
				ConditionReady();
			}
		}
		
		#region IQuestConditionController implementation
		public override bool IsConditionTrue ()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}
		#endregion
		
		public override string ToString ()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
