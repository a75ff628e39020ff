/*
 * Completes a quest condition after one item repair. Init, called from the constructor, subscribes
 * ItemWasFixed to the shared ItemWasFixed event; Reset unsubscribes it, and the finalizer calls
 * Reset. Each repair event raises StateNumber by one, and ConditionReady is called when
 * StateNumber becomes positive.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Catalog
{
    public class FixItemQuestConditionController : BaseQuestConditionController
    {
        private FixItemQC QuestConditionDescription;
        
        public FixItemQuestConditionController(FixItemQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.ItemWasFixed -= ItemWasFixed;
        }

        ~FixItemQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.ItemWasFixed += ItemWasFixed;
        }

        private void ItemWasFixed()
        {
            // Returning early after completion keeps later repairs from raising StateNumber or
            // calling ConditionReady again.
            if (this.IsConditionTrue())
                return;
                
            StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // Any positive count satisfies the condition, so a single repair is enough.
            return StateNumber > 0;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
