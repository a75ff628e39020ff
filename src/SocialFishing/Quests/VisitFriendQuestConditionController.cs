/*
 * Counts visits to friends toward a quest goal of Number visits, either to anyone or to one friend
 * given by FriendID. The constructor stores the description and subscribes VisitFriend to the
 * shared event. Each visit that matches adds one to the inherited StateNumber, and ConditionReady
 * is called on the visit that brings the count to Number. Reset unsubscribes from the event.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class VisitFriendQuestConditionController : BaseCountableQuestConditionController
    {
        private VisitFriendQC QuestConditionDescription;

        public VisitFriendQuestConditionController(VisitFriendQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.VisitFriend -= VisitFriend;
        }

        ~VisitFriendQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.VisitFriend += VisitFriend;
        }


        private void VisitFriend(UPFriend friend)
        {
            if (this.IsConditionTrue())
            {
                return;
            }

            // A null FriendID accepts every friend; otherwise FriendID must equal the visited
            // friend's UserId, so visits to anyone else leave the count unchanged.
            if (this.QuestConditionDescription.FriendID == null ||
                this.QuestConditionDescription.FriendID.Equals(friend.UserId))
            {
                this.StateNumber += 1;
            }

            if (this.IsConditionTrue())
            {
                this.ConditionReady();
            }
        }

        public override bool IsConditionTrue()
        {
            return this.StateNumber >= this.QuestConditionDescription.Number;
        }

        public override string ToString()
        {
            return this.QuestConditionDescription + "/" + this.StateNumber + "/" + this.IsConditionTrue();
        }
    }
}
