/*
 * Measures how many units of one catalog item the player holds against a required Number. The
 * constructor subscribes UserProfileWasUpdated to the shared profile-updated event and evaluates
 * the supplied profile immediately. Each evaluation recounts the whole item list and overwrites
 * StateNumber, so progress can fall as well as rise until the condition is met.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Catalog
{
    public class HasInInventoryQuestConditionController : BaseCountableQuestConditionController
    {
        private HasInInventoryQC QuestConditionDescription;

        public HasInInventoryQuestConditionController(HasInInventoryQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
            UserProfileWasUpdated(userProfile);
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~HasInInventoryQuestConditionController()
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
            
            int amountObjTemp = 0;
            foreach (UPBaseItem item in userProfile.Items.Objects)
            {
                // Items are matched by comparing the raw item id with the description Object's ID.
                if (item.ItemRaw.id.Equals(QuestConditionDescription.Object.ID))
                {
                    // Countable items add their stored Amount, and other items add one each; for
                    // example, a stack of 4 plus two single items gives 6.
                    if (item is IUPCountableItem)
                    {
                        amountObjTemp += ((IUPCountableItem)item).Amount;
                    }
                    else
                    {
                        amountObjTemp++;
                    }
                }
            }
            StateNumber = amountObjTemp;
            // Capping at Number keeps StateNumber within the required range, so a total of 6
            // against Number 5 stores 5.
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
