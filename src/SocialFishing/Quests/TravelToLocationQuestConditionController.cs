/*
 * Counts the player's trips to fishing locations for a quest condition and marks it met after the
 * first matching trip. The constructor stores the description and subscribes the handler to the
 * shared travel event. Each trip that matches adds one to the inherited StateNumber, and
 * ConditionReady is called once the count becomes positive. Reset unsubscribes, and the finalizer
 * calls Reset.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using System;

namespace SocialFishing.Quests
{
    public class TravelToLocationQuestConditionController : BaseQuestConditionController
    {
        private TravelToLocationQC QuestConditionDescription;

        public TravelToLocationQuestConditionController(TravelToLocationQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
        : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            this.QuestConditionDescription = questConditionDescription;
            this.Init();
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserWasTravelledToFishingLocation -= UserWasTravelledToFishingLocation;
        }

        ~TravelToLocationQuestConditionController() { this.Reset(); }

        public void Init()
        {
            GameEventsManager.SharedInstance.UserWasTravelledToFishingLocation += UserWasTravelledToFishingLocation;
        }


        private void UserWasTravelledToFishingLocation(FishingLocation location)
        {
            // Once the condition holds, the handler returns at once, so ConditionReady is raised
            // only on the trip that completes it.
            if(this.IsConditionTrue())
            {
                return;
            }

            // A null target location lets any location count; otherwise the location's XmlModel id
            // must equal the target's id.
            if(this.QuestConditionDescription.Object == null ||
                this.QuestConditionDescription.Object.XmlModel.id.Equals(location.XmlModel.id))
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
            return this.StateNumber > 0;
        }

        public override string ToString()
        {
            return this.QuestConditionDescription + "/" + this.StateNumber + "/" + this.IsConditionTrue();
        }
    }
}
