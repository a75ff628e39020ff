/*
 * Completes a quest condition the first time the player hurries something by asking for help. Init
 * subscribes HurryByAskingHelp to the shared event of the same name; Reset unsubscribes it, and
 * the finalizer calls Reset. The event has no arguments, so every occurrence matches.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class HurryByAskingHelpQuestConditionController : BaseQuestConditionController
    {
        private HurryByAskingHelpQC QuestConditionDescription;
        
        public HurryByAskingHelpQuestConditionController(HurryByAskingHelpQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.HurryByAskingHelp -= HurryByAskingHelp;
        }
        
        ~HurryByAskingHelpQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.HurryByAskingHelp += HurryByAskingHelp;
        }
        
        private void HurryByAskingHelp()
        {
            if (this.IsConditionTrue())
                return;
            
            // A single event makes StateNumber positive, and the check below then calls
            // ConditionReady; the early return above ignores further events.
            StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }
        
        public override bool IsConditionTrue()
        {
            // Any count above zero meets the condition.
            return StateNumber > 0;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
