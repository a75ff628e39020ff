/*
 * Latches true on the first friend-visit event and reports it once; the visited friend is not
 * examined.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class NeighborVisitedQuestTriggerController : BaseQuestTriggerController<NeighborVisitedQT>
    {
        public NeighborVisitedQuestTriggerController(System.Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, NeighborVisitedQT questTriggerDescription)
            : base(triggerReady, questTriggerDescription)
        {
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.VisitFriend -= VisitFriend;
        }
        ~NeighborVisitedQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
			GameEventsManager.SharedInstance.VisitFriend += VisitFriend;
        }
        void VisitFriend(UPFriend friend)
        {
            // Once the flag is set, later visits return here. Reset only detaches the handler, so
            // the flag stays true for the life of the object. Only a visit after subscription can
            // fire it.
            if (IsConditionTrue())
                return;
            m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }

    }
}
