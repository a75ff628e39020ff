/*
 * Latches true once the profile's friend count reaches the count in the description. It checks the
 * given profile in the constructor, then on each profile update until it fires.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class NeighboursCountQuestTriggerController : BaseQuestTriggerController<NeighboursCountQT>
    {
        public NeighboursCountQuestTriggerController(System.Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, NeighboursCountQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~NeighboursCountQuestTriggerController()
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
            // The comparison is inclusive: with Count 3, a profile holding 3 friends fires. A
            // Count of 0 is met by any profile, so such a trigger fires during construction.
            if (userProfile.Friends.Objects.Length >= QuestTriggerDescription.Count)
                m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
