/*
 * Latches true once the profile's items cover every inventory item in the description, comparing
 * each item's BaseItemType.ID with the wanted ID. The first check runs in the constructor on the
 * given profile. Later checks run on each profile update until the flag is set.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class InventoryQuestTriggerController : BaseQuestTriggerController<InventoryQT>
    {
        public InventoryQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, InventoryQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~InventoryQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }
        void UserProfileWasUpdated(UserProfile.UPProfile userProfile)
        {
            if (IsConditionTrue())
                return;
            // The condition is assumed met, then cleared at the first wanted ID with no matching
            // item. Array.Exists scans the whole Items array for each wanted item. An empty
            // InventoryItems list fires at once.
            m_state = true;
            foreach (var baseInventoryItem in QuestTriggerDescription.InventoryItems)
                if (!Array.Exists(userProfile.Items.Objects, item => item.BaseItemType.ID.Equals(baseInventoryItem.ID)))
                {
                    m_state = false;
                    break;
                }

            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
