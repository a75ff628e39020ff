/*
 * Turns each world-map opening reported by the shared GameEventsManager into a momentary trigger.
 * Init subscribes to the event, and Reset unsubscribes; the finalizer also calls Reset.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class WorldMapOpenedQuestTriggerController : BaseQuestTriggerController<WorldMapOpenedQT>
    {
        public WorldMapOpenedQuestTriggerController(Action<IQuestTriggerController> triggerReady, WorldMapOpenedQT questTriggerDescription) : base(triggerReady, questTriggerDescription)
        {
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.WorldMapOpened -= WorldMapOpened;
        }

        ~WorldMapOpenedQuestTriggerController()
        {
            Reset();
        }

        protected override void Init()
        {
            GameEventsManager.SharedInstance.WorldMapOpened += WorldMapOpened;
        }

        void WorldMapOpened()
        {
            // State is raised only for the duration of the TriggerReady call and then dropped, so
            // a later opening triggers again.
            m_state = true;
            TriggerReady();
            m_state = false;
        }
    }
}
