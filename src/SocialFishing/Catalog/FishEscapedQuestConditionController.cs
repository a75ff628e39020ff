/*
 * Counts escaped fish toward a one-step quest condition. The constructor subscribes FishWasEscaped
 * to the shared game event manager's FishWasEscaped event through Init, and Reset removes that
 * subscription. Each escape raises StateNumber by one until IsConditionTrue holds, and then
 * ConditionReady is called; later escapes stop at the early return.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Catalog
{
    public class FishEscapedQuestConditionController : BaseQuestConditionController
    {
        private FishEscapedQC QuestConditionDescription;

        public FishEscapedQuestConditionController(FishEscapedQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishWasEscaped -= FishWasEscaped;
        }

        ~FishEscapedQuestConditionController()
        {
            Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.FishWasEscaped += FishWasEscaped;
        }

        private void FishWasEscaped()
        {
            // Once the condition is met, StateNumber is not raised past the first value that
            // satisfies the check.
            if (this.IsConditionTrue())
                return;
                
            StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // Any positive count meets the condition, so a single escape is enough.
            return StateNumber > 0;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
