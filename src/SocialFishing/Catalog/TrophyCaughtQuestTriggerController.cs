/*
 * Latches true on the first caught fish flagged as a trophy and reports it once. Only isFishTrophy
 * is read from the catch event.
 */
using System;

namespace SocialFishing.Catalog
{
    public class TrophyCaughtQuestTriggerController : BaseQuestTriggerController<TrophyCaughtQT>
    {
        public TrophyCaughtQuestTriggerController(System.Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, TrophyCaughtQT questTriggerDescription)
            : base(triggerReady, questTriggerDescription)
        {
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishWasCaught -= FishWasCaught;
        }
        ~TrophyCaughtQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
            GameEventsManager.SharedInstance.FishWasCaught += FishWasCaught;
        }
        void FishWasCaught(FishSpecies fishSpecies, bool isFishTrophy, bool withRoe, float fishWeight, FishingLocation location, Lure lure, Baits baits, FishFood[] fishFoods, ReelAndLine reelAndLine, Rod rod)
        {
            if (IsConditionTrue())
                return;
            // Non-trophy catches leave the flag false and the handler keeps waiting; species,
            // weight, location and tackle do not matter. Nothing is checked at construction, so a
            // trophy caught before the controller exists never counts.
            if (isFishTrophy)
                m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }

    }
}
