/*
 * Tracks building upgrades toward a quest goal of Number upgrades, optionally limited to one
 * building. The constructor stores the description and subscribes to the shared upgrade event.
 * Each upgrade reaches BuildingWasUpgraded, which adds one to the inherited StateNumber when the
 * building matches and calls ConditionReady when the count reaches Number. Reset unsubscribes.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class UpgradeBuildingQuestConditionController : BaseCountableQuestConditionController
    {
        private UpgradeBuildingQC QuestConditionDescription;

        public UpgradeBuildingQuestConditionController(UpgradeBuildingQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.BuildingWasUpgraded -= BuildingWasUpgraded;
        }

        ~UpgradeBuildingQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.BuildingWasUpgraded += BuildingWasUpgraded;
        }


        private void BuildingWasUpgraded(Building building)
        {
            // The early return keeps StateNumber from growing past the goal and keeps
            // ConditionReady from being raised twice.
            if(this.IsConditionTrue())
            {
                return;
            }

            if(this.QuestConditionDescription.Object == null ||
                this.QuestConditionDescription.Object.XmlModel.id.Equals(building.XmlModel.id))
            {
                this.StateNumber += 1;
            }

            // This check runs after the increment so ConditionReady fires on the crossing event:
            // with Number 3, the third matching upgrade moves StateNumber from 2 to 3 and triggers
            // it.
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
