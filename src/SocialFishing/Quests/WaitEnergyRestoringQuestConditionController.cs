/*
 * Completes a quest condition the first time the player's energy is restored. The constructor
 * stores the description and subscribes EnergyWasRestored to the shared event, which carries no
 * argument, so every restore counts. The handler adds one to the inherited StateNumber and calls
 * ConditionReady, and later restores return early. Reset unsubscribes.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class WaitEnergyRestoringQuestConditionController : BaseQuestConditionController
    {
        private WaitEnergyRestoringQC QuestConditionDescription;

        public WaitEnergyRestoringQuestConditionController(WaitEnergyRestoringQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.EnergyWasRestored -= EnergyWasRestored;
        }

        ~WaitEnergyRestoringQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.EnergyWasRestored += EnergyWasRestored;
        }


        private void EnergyWasRestored()
        {
            if (this.IsConditionTrue())
            {
                return;
            }

            // No filter applies here, so any restore adds one. Because IsConditionTrue only needs
            // a positive count, a count of 0 becomes 1 and completes the condition.
            this.StateNumber += 1;
            if (this.IsConditionTrue())
            {
                this.ConditionReady();
            }
        }

        public override bool IsConditionTrue()
        {
            return this.StateNumber > 0;
        }

        public override string ToString()
        {
            return this.QuestConditionDescription + "/" + this.StateNumber + "/" + this.IsConditionTrue();
        }
    }
}
