/*
 * Latches true once the profile holds at least one sponsor, and reports that once. The constructor
 * runs the check on the given profile, so a profile that already has sponsors fires the callback
 * before the controller is returned. After that, later profile updates are ignored.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class FirstSponsorAppearsQuestTriggerController : BaseQuestTriggerController<FirstSponsorAppearsQT>
    {
        public FirstSponsorAppearsQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, FirstSponsorAppearsQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~FirstSponsorAppearsQuestTriggerController()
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
            // With zero sponsors the flag stays false and the handler waits for the next update.
            if (userProfile.Sponsors.Objects.Length > 0)
                m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
