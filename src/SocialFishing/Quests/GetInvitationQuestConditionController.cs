/*
 * Completes a quest condition when a tournament invitation is received, either any invitation or
 * one for a described tournament. Init subscribes InvitationWasReceived to the shared invitation
 * event, and Reset unsubscribes it. The first matching invitation makes StateNumber positive and
 * triggers ConditionReady; later invitations stop at the early return.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class GetInvitationQuestConditionController : BaseQuestConditionController
    {
        private GetInvitationQC QuestConditionDescription;
        
        public GetInvitationQuestConditionController(GetInvitationQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.InvitationWasReceived -= InvitationWasReceived;
        }
        
        ~GetInvitationQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.InvitationWasReceived += InvitationWasReceived;
        }
        
        private void InvitationWasReceived(TournamentInvitation tournamentInvitation)
        {
            if (this.IsConditionTrue())
                return;
                
            // A null Object accepts every invitation; otherwise the invitation's XML id must equal
            // the described one. Invitations that don't match still reach the check below without
            // changing the state.
            if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(tournamentInvitation.XmlModel.id))
                StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // One matching invitation is enough.
            return StateNumber > 0;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
