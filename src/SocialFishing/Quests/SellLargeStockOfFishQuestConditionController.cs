/*
 * Counts sales of large fish stocks and is satisfied once the number of sales reaches the
 * description's Number. Every sale adds one, whatever the stock's contents, price or currency.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using iGUI;

namespace SocialFishing.Quests
{
	public class SellLargeStockOfFishQuestConditionController : BaseCountableQuestConditionController
	{
		SocialFishing.Catalog.SellLargeStockOfFishQC QuestConditionDescription;


		public SellLargeStockOfFishQuestConditionController(SocialFishing.Catalog.SellLargeStockOfFishQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UserProfile.JSONModel.UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			this.Init();
		}

		public override void Reset ()
		{
			GameEventsManager.SharedInstance.LargeStockOfFishWereSold -= LargeStockOfFishWereSold;
		}

		~SellLargeStockOfFishQuestConditionController()
		{
			this.Reset();
		}

		public void Init()
		{
			GameEventsManager.SharedInstance.LargeStockOfFishWereSold += LargeStockOfFishWereSold;
		}

		private void LargeStockOfFishWereSold(UPLargeStockOfFishes fishStock, int price, Currency currency)
		{
			// Further sales are ignored once the target is met.
			if (IsConditionTrue()) return;

			// One per sale; with Number 3 the third sale satisfies the condition and raises
			// ConditionReady.
			StateNumber += 1;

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
