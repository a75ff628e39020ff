/*
 * Watches fish-catch events and sets this quest trigger's state once a caught species is marked as
 * a monster in its XML model, then reports readiness through TriggerReady. Init subscribes to the
 * shared GameEventsManager event, and Reset unsubscribes; the finalizer also calls Reset.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class MonsterCaughtQuestTriggerController : BaseQuestTriggerController<MonsterCaughtQT>
    {
        public MonsterCaughtQuestTriggerController(Action<IQuestTriggerController> triggerReady, MonsterCaughtQT questTriggerDescription) : base(triggerReady, questTriggerDescription)
        {
        }

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishWasCaught -= FishWasCaught;
        }

        ~MonsterCaughtQuestTriggerController()
        {
            Reset();
        }

        protected override void Init()
        {
            GameEventsManager.SharedInstance.FishWasCaught += FishWasCaught;
        }

        void FishWasCaught(FishSpecies fishSpecies, bool isFishTrophy, bool withRoe, float fishWeight, FishingLocation location, Lure lure, Baits baits, FishFood[] fishFoods, ReelAndLine reelAndLine, Rod rod)
        {
            // If IsConditionTrue already reports true, the catch is ignored, so TriggerReady is
            // not reached again from here.
            if (IsConditionTrue())
            {
                return;
            }

            if (fishSpecies.XmlModel.IsMonster)
            {
                m_state = true;
            }

            // Checked again after the update, so readiness is reported on the catch that makes the
            // condition hold.
            if (IsConditionTrue())
            {
                TriggerReady();
            }
        }


    }
}
