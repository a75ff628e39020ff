/*
 * Counts record competition results received through GameEventsManager and is satisfied once the
 * count reaches the description's Number. With no FriendID every result counts; otherwise only
 * results against that friend count. Unlike the profile-based conditions it takes no profile and
 * does no check on creation, so progress comes only from events after Init.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;

namespace SocialFishing.Catalog
{
    public class RecordAttemptQuestConditionController : BaseCountableQuestConditionController
    {
        RecordAttemptQC QuestConditionDescription;

        public RecordAttemptQuestConditionController(RecordAttemptQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.RecordCompetitionResultReceived -= RecordCompetitionResultReceived;
        }

        ~RecordAttemptQuestConditionController()
        {
            this.Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.RecordCompetitionResultReceived += RecordCompetitionResultReceived;
        }

        private void RecordCompetitionResultReceived(UPUser friend, int playerPlace)
        {
            // Counting stops once the target is reached, so StateNumber does not grow past the
            // first value that meets Number.
            if(IsConditionTrue())
            {
                return;
            }
            
            // A null FriendID makes the condition accept a result against any friend.
            if(QuestConditionDescription.FriendID == null)
            {
                StateNumber += 1;
            }else {
                String search = QuestConditionDescription.FriendID;
                
                // The placeholder "standard_friend" is replaced by the id stored under the
                // constant "const.standard_friend_id" before comparing.
                if(search.Equals("standard_friend"))
                {
                    search = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_id");
                }
                // Compared with the friend's UserId; a non-matching friend adds nothing.
                if(search.Equals(friend.UserId))
                {
                    StateNumber += 1;
                }
            }

            // ConditionReady is raised on the event that brings StateNumber up to Number.
            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        public override Boolean IsConditionTrue()
        {
            // With Number 3, the third counted result makes this true.
            return StateNumber >= QuestConditionDescription.Number;
        }

        public override String ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
