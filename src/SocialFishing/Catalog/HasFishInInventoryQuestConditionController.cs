/*
 * Checks the profile's fish list for at least one fish of the described species that carries roe.
 * The constructor subscribes UserProfileWasUpdated to the shared profile-updated event and then
 * runs it on the supplied profile, so a qualifying fish that is already there completes the
 * condition at once. Reset removes the subscription.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Catalog
{
    public class HasFishInInventoryQuestConditionController : BaseQuestConditionController
    {
        private HasFishInInventoryQC QuestConditionDescription;

        public HasFishInInventoryQuestConditionController(HasFishInInventoryQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            UserProfileWasUpdated(userProfile);
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~HasFishInInventoryQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }

        private void UserProfileWasUpdated(UPProfile userProfile)
        {
            // A condition that is already met skips the scan entirely.
            if (this.IsConditionTrue())
                return;
                
            foreach (UPFish fish in userProfile.Fishes.Objects)
            {
                // A fish counts only if its species XML id equals the description Object's id and
                // its Roe flag is true.
                if (fish.Species.XmlModel.id.Equals(QuestConditionDescription.Object.XmlModel.id)
                    && fish.Roe == true)
                {
                    // IsConditionTrue only needs a positive StateNumber, so the first matching
                    // fish completes the condition and the return below stops the scan.
                    StateNumber++;
                    if (this.IsConditionTrue()) 
                        ConditionReady();
                    
                    if (this.IsConditionTrue())
                        return;
                }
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
