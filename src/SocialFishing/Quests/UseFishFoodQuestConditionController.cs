/*
 * Counts uses of fish food toward a quest goal of Number uses, counting either any food or one
 * specific kind. Construction stores the description and subscribes FishFoodWasUsed to the shared
 * event. The handler increments the inherited StateNumber on a match and calls ConditionReady when
 * the count first reaches Number, then ignores every later use. Reset unsubscribes.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class UseFishFoodQuestConditionController : BaseCountableQuestConditionController
    {
        private UseFishFoodQC QuestConditionDescription;

        public UseFishFoodQuestConditionController(UseFishFoodQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishFoodWasUsed -= FishFoodWasUsed;
        }

        ~UseFishFoodQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.FishFoodWasUsed += FishFoodWasUsed;
        }


        private void FishFoodWasUsed(FishFood fishFood)
        {
            if(this.IsConditionTrue())
            {
                return;
            }

            // With no target, any food counts; otherwise the target's ID is compared with the used
            // food's XmlModel id.
            if(this.QuestConditionDescription.Object == null ||
                this.QuestConditionDescription.Object.ID.Equals(fishFood.XmlModel.id))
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
            // The comparison is >=, so a count that reaches Number exactly, such as 4 of 4,
            // completes the condition.
            return this.StateNumber >= this.QuestConditionDescription.Number;
        }

        public override string ToString()
        {
            return this.QuestConditionDescription + "/" + this.StateNumber + "/" + this.IsConditionTrue();
        }
    }
}
