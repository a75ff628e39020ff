/*
 * Counts bought inventory toward a quest goal, matching on the item's base type ID when the
 * description names an Object. Items with an amount add that amount, others add one, and the total
 * is capped at Number.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class BuyInventoryQuestConditionController : BaseCountableQuestConditionController 
	{
		private BuyInventoryQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.InventoryWasBought -= InventoryWasBought;
		}
		
		~BuyInventoryQuestConditionController ()
		{
			Reset ();
		}
		
		public BuyInventoryQuestConditionController (BuyInventoryQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.InventoryWasBought += InventoryWasBought;
		}
		
		#endregion
		
        /// <summary>
        /// Called when [inventory was bought].
        /// </summary>
        /// <param name="item">Bought item.</param>
        private void InventoryWasBought(UPBaseItem item)
        {
            if (IsConditionTrue()) {
				return;
			}
			// This compares ID values of the item type, not XmlModel ids as the other handlers
			// here do.
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.ID.Equals(item.BaseItemType.ID)) { 
				if (item is IUPCountableItem) {
					StateNumber += ((IUPCountableItem)item).Amount;
				}
				else {
					StateNumber++;
				}
			}
			// For example with Number 10 and state 7, buying a stack of 5 gives 12, which is
			// clamped to 10 and makes the condition ready.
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
