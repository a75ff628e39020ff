/*
 * Completes when the player's profile holds a sponsor, either any sponsor or one described
 * sponsor. The constructor subscribes UserProfileWasUpdated to the shared profile-updated event
 * and evaluates the supplied profile immediately, so an existing sponsor completes the condition
 * at creation. Reset removes the subscription.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
    public class HasSponsorQuestConditionController : BaseQuestConditionController
    {
        private HasSponsorQC QuestConditionDescription;

        public HasSponsorQuestConditionController(HasSponsorQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            UserProfileWasUpdated(userProfile);
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        
        ~HasSponsorQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }

        private void UserProfileWasUpdated(UPProfile userProfile)
        {
            if (this.IsConditionTrue())
                return;

            // With a null Object the first evaluation always counts, even if the profile has no
            // sponsors. Otherwise the sponsor is looked up by its XML id, and a missing sponsor
            // leaves StateNumber unchanged.
            if (QuestConditionDescription.Object == null || userProfile.Sponsors.GetObjectByIdentifier(QuestConditionDescription.Object.XmlModel.id) != null)
                StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            return StateNumber > 0;
        }

        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
