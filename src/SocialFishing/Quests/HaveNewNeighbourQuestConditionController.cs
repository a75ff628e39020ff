/*
 * Completes a quest condition when the player gains a new friend. Init subscribes HaveNewFriend to
 * the shared HaveNewFriend event; Reset unsubscribes it, and the finalizer calls Reset. The event
 * carries no friend data, so any new friend counts.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class HaveNewNeighbourQuestConditionController : BaseQuestConditionController
    {
        /// <summary>
        /// Only ToString reads this field in this class.
        /// </summary>
        private HaveNewNeighbourQC QuestConditionDescription;
        
        public HaveNewNeighbourQuestConditionController(HaveNewNeighbourQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.HaveNewFriend -= HaveNewFriend;
        }
        
        ~HaveNewNeighbourQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.HaveNewFriend += HaveNewFriend;
        }
        
        private void HaveNewFriend()
        {
            if (this.IsConditionTrue())
                return;
            
            // One event makes StateNumber positive, which satisfies IsConditionTrue.
            // ConditionReady therefore follows in the same call, and later friends are ignored.
            StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }
        
        public override bool IsConditionTrue()
        {
            return StateNumber > 0;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
