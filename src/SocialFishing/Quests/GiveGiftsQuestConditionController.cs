/*
 * Counts gifts sent by the player toward a required Number. Init subscribes GiftWasSend to the
 * shared gift event, and Reset removes the subscription. The handler receives no gift details, so
 * every sent gift counts, whatever it is and whoever receives it.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class GiveGiftsQuestConditionController : BaseCountableQuestConditionController
    {
        private GiveGiftsQC QuestConditionDescription;
        
        public GiveGiftsQuestConditionController(GiveGiftsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.GiftWasSend -= GiftWasSend;
        }
        
        ~GiveGiftsQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.GiftWasSend += GiftWasSend;
        }
        
        private void GiftWasSend()
        {
            if (this.IsConditionTrue())
                return;
            
            // Counting stops at the early return once Number is reached; for example, with Number
            // 5 the fifth gift calls ConditionReady and the sixth changes nothing.
            StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            return StateNumber >= QuestConditionDescription.Number;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
