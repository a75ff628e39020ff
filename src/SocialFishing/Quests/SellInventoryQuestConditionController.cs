/*
 * Counts items sold and is satisfied once the number sold reaches the description's Number. A null
 * Object accepts any item; otherwise the sold item's type ID must match. Countable items add their
 * whole amount, and others add one.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using iGUI;

namespace SocialFishing.Quests
{
	public class SellInventoryQuestConditionController : BaseCountableQuestConditionController
	{
		SocialFishing.Catalog.SellInventoryQC QuestConditionDescription;


		public SellInventoryQuestConditionController(SocialFishing.Catalog.SellInventoryQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UserProfile.JSONModel.UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			this.Init();
		}

		public override void Reset ()
		{
			GameEventsManager.SharedInstance.InventoryWasSold -= InventoryWasSold;
		}

		~SellInventoryQuestConditionController()
		{
			this.Reset();
		}

		public void Init()
		{
			GameEventsManager.SharedInstance.InventoryWasSold += InventoryWasSold;
		}

		private void InventoryWasSold(UPBaseItem item, int price, Currency currency)
		{
			if (IsConditionTrue()) return;

			// Matching uses the item's BaseItemType.ID against the described object's ID.
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.ID.Equals(item.BaseItemType.ID)) {
				if (item is IUPCountableItem) {
					// A stack adds its Amount, so selling 5 of a countable item adds 5.
					StateNumber += ((IUPCountableItem)item).Amount;				
				}
				else {
					// Non-countable items add exactly one per sale.
					StateNumber += 1;
				}
			}

			// With Number 10 and progress 7, selling a stack of 5 gives 12, which is stored as 10.
			if (StateNumber > QuestConditionDescription.Number)
			{
				StateNumber = QuestConditionDescription.Number;
			}

			if (IsConditionTrue()) 
			{
				ConditionReady();
			}
		}

		public override Boolean IsConditionTrue()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}

		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
		}
	}
}
