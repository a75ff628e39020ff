/*
 * Latches true once every quest in the description appears among the profile's completed quests,
 * looked up by each quest's XmlModel.id. The constructor checks the given profile, so quests
 * finished earlier fire the callback at once. Afterwards each profile update rechecks until the
 * flag is set.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class QuestCompletedQuestTriggerController : BaseQuestTriggerController<CompletedQuestQT>
    {
        public QuestCompletedQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, CompletedQuestQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~QuestCompletedQuestTriggerController()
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
            // Any one missing id clears the flag and stops the loop. With an empty Quests list the
            // flag stays true and fires on the first check.
            m_state = true;
            foreach (var quest in QuestTriggerDescription.Quests)
                if (!userProfile.QuestsCompleted.IsObjectExists(quest.XmlModel.id))
                {
                    m_state = false;
                    break;
                }

            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
