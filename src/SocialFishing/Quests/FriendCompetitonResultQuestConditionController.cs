/*
 * Counts friend record-competition results at or above a required place toward a countable
 * condition. Init subscribes to the shared FriendRecordCompetitionResultReceived event, and Reset
 * removes the handler. Qualifying results raise StateNumber until it reaches the count returned by
 * the description's GetCount. Friend ids saved as custom values in the state object let
 * unique-friend conditions skip repeated friends.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
    public class FriendCompetitonResultQuestConditionController : BaseCountableQuestConditionController
    {
        private FriendCompetitonResultQC QuestConditionDescription;
        
        public FriendCompetitonResultQuestConditionController(FriendCompetitonResultQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FriendRecordCompetitionResultReceived -= FriendRecordCompetitionResultReceived;
        }
        
        ~FriendCompetitonResultQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.FriendRecordCompetitionResultReceived += FriendRecordCompetitionResultReceived;
        }
        
        private void FriendRecordCompetitionResultReceived(UPFriend friend, int place)
        {
            if (this.IsConditionTrue())
                return;
                
            // Lower numbers are better places: with MinPlace 3, places 1 to 3 pass and place 4
            // returns without counting.
            if (QuestConditionDescription.MinPlace < place)
                return;

            // With unique friends on, each friend's UserId counts once and is stored in the
            // persisted state. When uniqueness is off, the id is still stored when a friend is
            // given.
            if (!QuestConditionDescription.IsUniqueFriends || (friend != null && !m_state.IsCustomValuePresent(friend.UserId)))
            {
                if (friend != null)
                    m_state.AddCustomValue(friend.UserId);
                // With unique friends on, a null friend never counts, because the check needs a
                // friend id to look up.
                StateNumber++;
            }
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // The target comes from GetCount rather than from a field, so its value is decided by
            // the description object.
            return StateNumber >= QuestConditionDescription.GetCount();
        }

        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
