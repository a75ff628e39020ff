/*
 * Counts fish removals from lakes and is satisfied after the first removal that matches the
 * description. A null Lake or null FishSpecies in the description acts as a wildcard, so with both
 * null any removal counts. The controller subscribes on construction and unsubscribes in Reset,
 * which the finalizer also calls.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class RemoveFishFromLakeQuestConditionController : BaseQuestConditionController
    {
        SocialFishing.Catalog.RemoveFishFromLakeQC QuestConditionDescription;

        public RemoveFishFromLakeQuestConditionController(SocialFishing.Catalog.RemoveFishFromLakeQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.RemoveFishFromLake -= RemoveFishFromLake;
        }

        ~RemoveFishFromLakeQuestConditionController()
        {
            this.Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.RemoveFishFromLake += RemoveFishFromLake;
        }

        private void RemoveFishFromLake(Lake lake, FishSpecies fishSpecies)
        {
            // After the condition holds, further removals are ignored.
            if (IsConditionTrue()) return;

            // A null Lake accepts any lake; otherwise the lakes must share an XmlModel id.
            if (QuestConditionDescription.Lake == null || QuestConditionDescription.Lake.XmlModel.id.Equals(lake.XmlModel.id))
            {
                // Same wildcard rule for the species, checked only once the lake matched.
                if (QuestConditionDescription.FishSpecies == null || QuestConditionDescription.FishSpecies.XmlModel.id.Equals(fishSpecies.XmlModel.id))
                {
                    StateNumber += 1;
                }
            }

            // ConditionReady fires on the first removal that matches.
            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        public override Boolean IsConditionTrue()
        {
            // One matching removal is enough; no target count is read here.
            return StateNumber > 0;
        }

        public override string ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
