/*
 * Measures how far reputation rises after the controller is created and is satisfied once the
 * total rise reaches the description's Number. The constructor records the profile's current
 * reputation as a baseline, and each event adds only the positive difference from the last seen
 * value. Progress is clamped to the range from 0 to Number.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class RiseReputationQuestConditionController : BaseCountableQuestConditionController
    {
        SocialFishing.Catalog.RiseReputationQC QuestConditionDescription;


        /// <summary>
        /// Last reputation value seen; starts at the profile's value so earlier reputation does not
        /// count.
        /// </summary>
        int m_lastReputation;

        public RiseReputationQuestConditionController(SocialFishing.Catalog.RiseReputationQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            this.Init();
            m_lastReputation = userProfile.Reputation;
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.ReputationWasRised -= ReputationWasRised;
        }

        ~RiseReputationQuestConditionController()
        {
            this.Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.ReputationWasRised += ReputationWasRised;
        }

        private void ReputationWasRised(int reputation)
        {
            // Once satisfied, events are ignored and the baseline is no longer updated.
            if (IsConditionTrue()) return;

            // Drops add nothing but still move the baseline down: with a baseline of 100, an event
            // of 90 adds 0, and a following event of 110 adds 20.
            StateNumber += Math.Max((reputation - m_lastReputation), 0);
            m_lastReputation = reputation;

            // Keeps StateNumber from going below zero.
            if (StateNumber < 0)
            {
                StateNumber = 0;
            }

            // Caps progress at Number, so with Number 50 and progress 45, a rise of 10 stores 50
            // rather than 55.
            if (StateNumber > QuestConditionDescription.Number)
            {
                StateNumber = QuestConditionDescription.Number;
            }

            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        public override Boolean IsConditionTrue()
        {
            return StateNumber >= QuestConditionDescription.Number;
        }

        public override string ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
