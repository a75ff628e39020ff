/*
 * Reports each country-map-opened event as a momentary trigger. The flag is true only while the
 * callback runs, so the check in TriggerReady passes and IsConditionTrue is false again
 * afterwards.
 */
using System;

namespace SocialFishing.Catalog
{	   
    public class CountryMapOpenedQuestTriggerController : BaseQuestTriggerController<CountryMapOpenedQT>
    {
        public CountryMapOpenedQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, CountryMapOpenedQT questTriggerDescription)
            : base(triggerReady, questTriggerDescription)
        {
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.CountryMapOpened -= CountryMapOpened;
        }
        ~CountryMapOpenedQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
            GameEventsManager.SharedInstance.CountryMapOpened += CountryMapOpened;
        }
        void CountryMapOpened()
        {
            // There is no latch here: every event fires the callback again.
            m_state = true;
            TriggerReady();
            m_state = false;
        }
    }
}
