/*
 * Sets this quest trigger's state once the user's profile holds an item that implements
 * IUPBrokenableItem and reports Broken, then calls TriggerReady. Profile updates arrive through
 * the shared GameEventsManager event, which Init subscribes to and Reset removes; the finalizer
 * also calls Reset.
 */
using System;
using System.Linq;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class SomethingBrokenQuestTriggerController : BaseQuestTriggerController<SomethingBrokenQT>
    {
        public SomethingBrokenQuestTriggerController(Action<IQuestTriggerController> triggerReady, SomethingBrokenQT questTriggerDescription, UPProfile userProfile) : base(triggerReady, questTriggerDescription)
        {
            // Checks the profile passed in right away, so an item that is already broken counts
            // without waiting for an update event.
            UserProfileWasUpdated(userProfile);
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~SomethingBrokenQuestTriggerController()
        {
            Reset();
        }

        protected override void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }

        void UserProfileWasUpdated(UPProfile userProfile)
        {
            if (IsConditionTrue())
            {
                return;
            }

            // Items that do not implement IUPBrokenableItem are skipped, and an empty item list
            // leaves the state unchanged.
            if (userProfile.Items.Objects.Any(item => item is IUPBrokenableItem && ((IUPBrokenableItem)item).Broken))
            {
                m_state = true;
            }

            if (IsConditionTrue())
            {
                TriggerReady();
            }
        }
    }
}
