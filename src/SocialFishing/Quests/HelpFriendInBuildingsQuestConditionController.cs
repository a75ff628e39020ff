/*
 * Counts help given to friends in their buildings toward a required Number, optionally for one
 * friend. Init subscribes HelpFriendInBuildings to the shared event, and Reset removes it. Each
 * matching act of help raises StateNumber by one. ConditionReady is called when the count reaches
 * Number, and further help is ignored after that.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
    public class HelpFriendInBuildingsQuestConditionController : BaseCountableQuestConditionController
    {
        private HelpFriendInBuildingsQC QuestConditionDescription;
        
        public HelpFriendInBuildingsQuestConditionController(HelpFriendInBuildingsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.HelpFriendInBuildings -= HelpFriendInBuildings;
        }
        
        ~HelpFriendInBuildingsQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.HelpFriendInBuildings += HelpFriendInBuildings;
        }
        
        private void HelpFriendInBuildings(UPFriend friend)
        {
            if (this.IsConditionTrue())
                return;
                
            // A null FriendID counts help given to any friend. Otherwise the friend's UserId must
            // equal it, and the friend argument is only read in that case.
            if (QuestConditionDescription.FriendID == null || QuestConditionDescription.FriendID.Equals(friend.UserId))
                StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // With Number 3, the third matching act of help completes the condition.
            return StateNumber >= QuestConditionDescription.Number;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
