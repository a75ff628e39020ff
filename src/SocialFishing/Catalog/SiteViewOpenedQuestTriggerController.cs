/*
 * Turns each site-view opening reported by the shared GameEventsManager into a momentary trigger.
 * Init subscribes to the event, and Reset unsubscribes; the finalizer also calls Reset.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class SiteViewOpenedQuestTriggerController : BaseQuestTriggerController<SiteViewOpenedQT>
    {
        public SiteViewOpenedQuestTriggerController(Action<IQuestTriggerController> triggerReady, SiteViewOpenedQT questTriggerDescription) : base(triggerReady, questTriggerDescription)
        {
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.SiteViewOpened -= SiteViewOpened;
        }

        ~SiteViewOpenedQuestTriggerController()
        {
            Reset();
        }

        protected override void Init()
        {
            GameEventsManager.SharedInstance.SiteViewOpened += SiteViewOpened;
        }

        void SiteViewOpened()
        {
            // The state is true only while TriggerReady runs and is cleared right after, so every
            // opening fires again rather than staying set.
            m_state = true;
            TriggerReady();
            m_state = false;
        }
    }
}
