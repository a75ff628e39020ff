/*
 * Counts fishing visits to friends' lakes toward a countable quest condition, optionally
 * restricted to one friend. Init subscribes FishingInFriendLake to the shared FishingInFriendLake
 * event, and Reset removes it. Each matching visit raises StateNumber by one until it reaches the
 * description's Number. At that point ConditionReady is called and further visits are ignored.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Catalog
{
    public class FishingFriendLakeQuestConditionController : BaseCountableQuestConditionController
    {
        private FishingFriendLakeQC QuestConditionDescription;

        public FishingFriendLakeQuestConditionController(FishingFriendLakeQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishingInFriendLake -= FishingInFriendLake;
        }

        ~FishingFriendLakeQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.FishingInFriendLake += FishingInFriendLake;
        }

        private void FishingInFriendLake(UPUser friend, FishingLocation fishingLocation)
        {
            if (this.IsConditionTrue())
                return;
                
            // The friend is identified through FriendsManager.GetFriendId and compared by string
            // equality. A null FriendID in the description accepts visits to any friend's lake.
            string friendId = FriendsManager.GetFriendId(friend);
            if (QuestConditionDescription.FriendID == null || QuestConditionDescription.FriendID.Equals(friendId))
                StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // The condition is met once the count reaches Number; for example, with Number 3 the
            // third matching visit completes it.
            return StateNumber >= QuestConditionDescription.Number;
        }

        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
