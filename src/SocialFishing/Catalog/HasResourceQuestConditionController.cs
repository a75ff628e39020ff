/*
 * Completes when the player's money, coins, attraction and reputation all reach the described
 * minimums. The constructor subscribes UserProfileWasUpdated to the shared profile-updated event
 * and checks the supplied profile straight away; Reset removes the subscription. Each update reads
 * the current values, so resources gained and spent between updates are never accumulated.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class HasResourceQuestConditionController : BaseQuestConditionController
    {
        private HasResourceQC QuestConditionDescription;

        public HasResourceQuestConditionController(HasResourceQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            UserProfileWasUpdated(userProfile);
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~HasResourceQuestConditionController()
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

            // All four thresholds must hold in the same profile. For example, enough money but too
            // little reputation leaves StateNumber unchanged until a single update satisfies every
            // threshold.
            if (userProfile.Money >= QuestConditionDescription.Money
                && userProfile.Coins >= QuestConditionDescription.Coins
                && userProfile.Attraction >= QuestConditionDescription.Attraction
                && userProfile.Reputation >= QuestConditionDescription.Reputation)
            {
                // StateNumber is set to 1 rather than incremented, so it acts as a plain met flag.
                StateNumber = 1;
            }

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
