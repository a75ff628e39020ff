/*
 * Latches true on the first loot-caught event and reports it once; later events return early.
 */
using System;

namespace SocialFishing.Catalog
{
    public class LootCaughtQuestTriggerController : BaseQuestTriggerController<LootCaughtQT>
    {
        public LootCaughtQuestTriggerController(System.Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, LootCaughtQT questTriggerDescription)
            : base(triggerReady, questTriggerDescription)
        {
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.LootWasCaught -= LootWasCaught;
        }
        ~LootCaughtQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
            GameEventsManager.SharedInstance.LootWasCaught += LootWasCaught;
        }
        void LootWasCaught(FishingLocation fishingLocation)
        {
            if (IsConditionTrue())
                return;
            // The fishing location is not checked, so any catch sets the flag. Nothing is checked
            // at construction, so the trigger waits for an event.
            m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }

    }
}
