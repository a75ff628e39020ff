/*
 * Counts tournaments the player joins toward a required Number, optionally for one described
 * tournament. Init subscribes TournamentWasJoined to the shared event, and Reset removes the
 * subscription. A join counts only if it matches the described tournament and the advanced flag.
 * ConditionReady is called once the count reaches Number.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class JoinTournamentQuestConditionController : BaseCountableQuestConditionController
    {
        private JoinTournamentQC QuestConditionDescription;
        
        public JoinTournamentQuestConditionController(JoinTournamentQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.TournamentWasJoined -= TournamentWasJoined;
        }
        
        ~JoinTournamentQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.TournamentWasJoined += TournamentWasJoined;
        }
        
        private void TournamentWasJoined(Tournament tournament)
        {
            if (this.IsConditionTrue())
                return;
                
            // A null Object accepts any tournament; otherwise the joined tournament's XML id must
            // equal the described one.
            if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(tournament.XmlModel.id))
            {
                // The advanced flags must be equal, so a condition with IsAdvanced false counts
                // only non-advanced tournaments and ignores advanced ones.
                if (QuestConditionDescription.IsAdvanced == tournament.IsAdvanced)
                    StateNumber++;
            }
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            return StateNumber >= QuestConditionDescription.Number;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
