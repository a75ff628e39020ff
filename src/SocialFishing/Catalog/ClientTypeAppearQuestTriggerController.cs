/*
 * Watches profile updates until every client type in the description exists among the profile's
 * clients, then latches true and reports once. The constructor checks the given profile
 * immediately. A condition that is already met therefore fires the callback during construction.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class ClientTypeAppearQuestTriggerController : BaseQuestTriggerController<ClientTypeAppearQT>
    {
        public ClientTypeAppearQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, ClientTypeAppearQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~ClientTypeAppearQuestTriggerController()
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
            // The flag starts true and is cleared by the first missing client type. An empty
            // ClientTypes list leaves it true, so the trigger fires on the first check.
            m_state = true;
            foreach (var clientType in QuestTriggerDescription.ClientTypes)
                if (!userProfile.Clients.IsObjectExists(clientType.XmlModel.id))
                {
                    m_state = false;
                    break;
                }
            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
