/*
 * Tracks how many buildings of one catalog type the player owns, across all lakes and the field,
 * against a required Number. The constructor subscribes UserProfileWasUpdated to the shared
 * profile-updated event and then evaluates the supplied profile immediately. Each evaluation
 * recounts from the profile and overwrites StateNumber instead of adding to it. Losing buildings
 * before completion can therefore lower the progress.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class HasBuildingQuestConditionController : BaseCountableQuestConditionController
    {
        private HasBuildingQC QuestConditionDescription;
        
        public HasBuildingQuestConditionController(HasBuildingQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            UserProfileWasUpdated(userProfile);
        }
        
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~HasBuildingQuestConditionController()
        {
            Reset();
        }
        
        public void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }
        
        private void UserProfileWasUpdated(UPProfile userProfile)
        {
            // After completion no recount happens, so StateNumber keeps its capped value even if
            // buildings are later removed.
            if (this.IsConditionTrue())
                return;
            
            int buildingsAmountTemp = 0;
            foreach (UPLake lake in userProfile.Lakes.Objects)
            {
                foreach (UPBuilding building in lake.Buildings.Objects)
                {
                    // Buildings are matched by comparing the type's XML id with the id of the
                    // description's Object.
                    if (building.Type.XmlModel.id.Equals(QuestConditionDescription.Object.XmlModel.id))
                    {
                        buildingsAmountTemp++;
                    }
                }
            }
            // Buildings on the field are added to the lake totals, so both locations count toward
            // the same number.
            foreach (UPBuilding building in userProfile.Field.Buildings.Objects)
            {
                if (building.Type.XmlModel.id.Equals(QuestConditionDescription.Object.XmlModel.id))
                {
                    buildingsAmountTemp++;
                }
            }
            StateNumber = buildingsAmountTemp;
            // The count is capped at Number; for example, with Number 2 and five matching
            // buildings, StateNumber becomes 2.
            if (StateNumber > QuestConditionDescription.Number)
                StateNumber = QuestConditionDescription.Number;

            if (this.IsConditionTrue()) 
                ConditionReady();
        }

        public override bool IsConditionTrue()
        {
            return StateNumber >= QuestConditionDescription.Number;
        }
        
        public override string ToString()
        {
            return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
