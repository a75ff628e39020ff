/*
 * Counts tournament wins toward a quest goal of Number wins, filtered by tournament and by whether
 * it is advanced. The constructor stores the description and subscribes TournamentWasWon to the
 * shared event. Matching wins add one to the inherited StateNumber, and ConditionReady is called
 * on the win that brings the count to Number. Reset unsubscribes.
 */
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class WinTournamentQuestConditionController : BaseCountableQuestConditionController
    {
        private SocialFishing.Catalog.WinTournamentQC QuestConditionDescription;

        public WinTournamentQuestConditionController(SocialFishing.Catalog.WinTournamentQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.TournamentWasWon -= TournamentWasWon;
        }

        ~WinTournamentQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.TournamentWasWon += TournamentWasWon;
        }


        private void TournamentWasWon(Catalog.Tournament tournament)
        {
            if(this.IsConditionTrue())
            {
                return;
            }

            // A null target accepts any tournament; otherwise the two XmlModel ids must match.
            if(this.QuestConditionDescription.Object == null ||
                this.QuestConditionDescription.Object.XmlModel.id.Equals(tournament.XmlModel.id))
            {
                // The advanced flag must also agree, even with no target set, so a quest for
                // ordinary wins ignores advanced tournaments and the reverse. For example, a goal
                // of 2 advanced wins counts only wins where tournament.IsAdvanced is true.
                if(this.QuestConditionDescription.IsAdvanced == tournament.IsAdvanced)
                {
                    this.StateNumber += 1;
                }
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
