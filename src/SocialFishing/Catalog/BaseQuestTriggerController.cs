/*
 * Shared base for quest trigger controllers. A subclass subscribes its handlers in Init and sets
 * m_state when its condition holds. It then calls TriggerReady, which passes this controller to
 * the stored callback. Each subclass's Reset detaches the handlers again.
 */
using System;
using SocialFishing.Quests;

namespace SocialFishing.Catalog
{
    public abstract class BaseQuestTriggerController<TQuestTriggerDescription> : IQuestTriggerController
    {
        protected bool m_state = false;
        private Action<IQuestTriggerController> m_triggerReady;

        /// <summary>
        /// The callback and description are stored before Init runs, so a subclass's Init, and any
        /// handler it attaches, can already read them.
        /// </summary>
        protected BaseQuestTriggerController(Action<IQuestTriggerController> triggerReady, TQuestTriggerDescription questTriggerDescription)
        {
            m_triggerReady = triggerReady;
            QuestTriggerDescription = questTriggerDescription;
            Init();
        }
        protected abstract void Init();

        protected TQuestTriggerDescription QuestTriggerDescription { get; private set; }
        protected void TriggerReady()
        {
            IxleNor.Debug.Assert(IsConditionTrue(), "Quest trigger can not be set as ready when conditon is false.");
            if (m_triggerReady!= null)
                m_triggerReady(this);
        }
        public bool IsConditionTrue()
        {
            return m_state;
        }
        public abstract void Reset();
        public override string ToString()
        {
            // Yields, for example, "SocialFishing.Catalog.LevelQuestTriggerController/True".
            return GetType() + "/" + IsConditionTrue();
        }
    }
}
