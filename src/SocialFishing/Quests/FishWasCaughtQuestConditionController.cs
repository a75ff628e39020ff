/*
 * Counts caught fish toward a required Count, either of any species or of one described species.
 * The constructor subscribes FishWasCaught to the shared catch event. For a species-specific
 * condition, it also seeds StateNumber from the profile's lifetime catch total for that species.
 * After that, each matching catch event adds one until the Count is reached and ConditionReady is
 * called.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
    public class FishWasCaughtQuestConditionController : BaseCountableQuestConditionController
    {
        private FishWasCaughtQC QuestConditionDescription;
        
        public FishWasCaughtQuestConditionController(FishWasCaughtQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            // Seeding only happens when a species is set and the profile's species stats contain
            // it; otherwise StateNumber is left as the base constructor set it. With a null
            // species, fish caught before creation are not counted.
            if (questConditionDescription.FishSpecies != null && userProfile.Stats.FishSpecies.IsObjectExists(questConditionDescription.FishSpecies.XmlModel.id))
            {
                StateNumber = userProfile.Stats.FishSpecies.GetObjectByIdentifier(questConditionDescription.FishSpecies.XmlModel.id).Total;
            }
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishWasCaught -= FishWasCaught;
        }
        
        ~FishWasCaughtQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.FishWasCaught += FishWasCaught;
        }
        
        private void FishWasCaught(FishSpecies fishSpecies, bool isFishTrophy, bool withRoe, float fishWeight, FishingLocation location, Lure lure, Baits baits, FishFood[] fishFoods, ReelAndLine reelAndLine, Rod rod)
        {
            if (this.IsConditionTrue())
                return;
            
            // Only the species id of the catch is checked; the trophy, roe, weight, location and
            // tackle arguments do not affect counting.
            if (QuestConditionDescription.FishSpecies == null || QuestConditionDescription.FishSpecies.XmlModel.id.Equals(fishSpecies.XmlModel.id))
                StateNumber++;
            
            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            // The condition is met once StateNumber reaches Count, so a seeded total at or above
            // Count needs no further catch for IsConditionTrue to hold.
            return StateNumber >= QuestConditionDescription.Count;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
