/*
 * Tracks whether the profile lacks a given item, and the condition holds when no usable copy of it
 * is in the inventory. The constructor subscribes to profile updates and checks the given profile
 * at once, so it can be satisfied on creation. StateNumber is a flag: 1 for absent, 0 for present.
 * After it reaches 1 later updates are skipped, so gaining the item afterwards does not undo it.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class NoInInventoryQuestConditionController : BaseQuestConditionController
    {
        NoInInventoryQC QuestConditionDescription;

        public NoInInventoryQuestConditionController(NoInInventoryQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;

            this.Init();

            this.UserProfileWasUpdated(userProfile);
        }

        public  override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~NoInInventoryQuestConditionController()
        {
            this.Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }

        private void UserProfileWasUpdated(UPProfile userProfile)
        {
            if (IsConditionTrue()) return;

            // Assumed absent until a matching item with a usable amount is found.
            Int32 absent = 1;

            foreach (UPBaseItem item in userProfile.Items.Objects)
            {
                // Items are matched by the raw item id against the described object's ID.
                if (item.ItemRaw.id.Equals(QuestConditionDescription.Object.ID))
                {
                    // A countable item with amount 0 or less counts as not owned, so the search
                    // goes on; for example a countable entry with amount 0 leaves absent at 1. A
                    // non-countable entry counts as owned whenever it is listed.
                    if (item is IUPCountableItem)
                    {
                        if (!(item.ItemRaw.amount > 0))
                        {
                            continue;
                        }
                    }

                    absent = 0;
                    break;
                }
            }

            // Written even when 0, so owning the item keeps the condition false.
            StateNumber = absent;

            // Thanks to the early return, ConditionReady fires only on the update that first sets
            // the flag to 1.
            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        public override Boolean IsConditionTrue()
        {
            return StateNumber > 0;
        }

        public override string ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
