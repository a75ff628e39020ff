/*
 * Tracks the conditions of a user's active quest and forwards progress and completion. Init pairs
 * each stored state with the description condition at the same index and builds a controller for
 * each non-null condition. ConditionUpdated and ConditionBecameReady stay silent until every
 * expected controller exists. Completion is reported once, after which the update callback is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Debug = IxleNor.Debug;

using UPQuest = SocialFishing.UserProfile.UPQuest;
using UPProfile = SocialFishing.UserProfile.UPProfile;

using XMLModel = SocialFishing.Catalog.XMLModel;
using Catalog = SocialFishing.Catalog;

namespace SocialFishing.Quests
{
    public class QuestController
    {
        private bool m_initialized;
        /// <summary>
        /// The number of non-null description conditions, which is the controller count that the
        /// callbacks wait for.
        /// </summary>
        private int m_conditionsCount;
        private Action<QuestController> m_questCompleted;
        private Action<QuestController> m_questUpdated;

        public QuestController(Action<QuestController> questCompleted, Action<QuestController> questUpdated, UPQuest quest)
        {
            Quest = quest;
            QuestConditions = new List<IQuestConditionController>();

            m_questCompleted = questCompleted;
            m_questUpdated = questUpdated;

            m_initialized = false;
        }

        public void Init(UPProfile userProfile)
        {
            m_initialized = true;

            // States and description conditions are matched by index, so Conditions must have at
            // least as many entries as States. A disabled condition leaves a null slot: no controller.
            m_conditionsCount = Quest.QuestDescription.Conditions.Count(c => c != null);
            // Null slots are skipped. For example, Conditions [A, null, B] with 3 States gives
            // m_conditionsCount 2 and controllers for indexes 0 and 2.
            for (int i = 0; i < Quest.States.Count; ++i)
            {
                var state = Quest.States[i];
                var cond = Quest.QuestDescription.Conditions[i];
                if (cond == null)
                    continue;
                QuestConditions.Add(QuestConditionControllerFactory.CreateQuestConditionController(
                    ConditionBecameReady, ConditionUpdated, cond, state, userProfile));
            }

            // Control point and popup quests are not completed from Init even when all conditions
            // already hold. A quest with no conditions counts as completed here.
            if (!Quest.QuestDescription.XmlModel.IsControlPoint && !Quest.QuestDescription.XmlModel.IsPopup &&
                IsQuestCompleted)
            {
                m_questCompleted(this);
                m_questCompleted = null;
            }
        }

        public void Reset()
        {
            foreach (var condition in QuestConditions)
                condition.Reset();
        }

        private void ConditionUpdated(IQuestConditionController condition)
        {
            Debug.Assert(m_initialized);
            // Ignores updates raised while Init is still building controllers.
            if (QuestConditions.Count != m_conditionsCount)
                return;

            m_questUpdated(this);
        }

        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(QuestController));
        private void ConditionBecameReady(IQuestConditionController condition)
        {
            Debug.Assert(m_initialized);

            LOG.Debug("ConditionBecameReady (" + Quest.QuestDescription.XmlModel.id + "): " + condition.GetType());

            if (QuestConditions.Count != m_conditionsCount)
                return;

            // Progress is reported before the completion check, so the final state reaches
            // listeners before completion.
            m_questUpdated(this);

            if (!IsQuestCompleted)
                return;

            // After completion, the update callback is dropped along with the completion callback.
            m_questUpdated = null;

            Debug.Assert(m_questCompleted != null, "QuestCompleted callback of QuestController is trying to invoke at second time.");
            m_questCompleted(this);
            m_questCompleted = null;
        }

        public UPQuest Quest { get; private set; }
        public List<IQuestConditionController> QuestConditions { get; private set; }

        /// <summary>
        /// For example, 3 controllers of which 2 hold give 2.
        /// </summary>
        public int ResolvedQuestConditionsCount
        {
            get
            {
                Debug.Assert(m_initialized);
                return QuestConditions.FindAll(obj => obj.IsConditionTrue()).Count;
            }
        }

        public bool IsQuestCompleted
        {
            get
            {
                Debug.Assert(m_initialized);

                foreach (var qc in QuestConditions)
                    if (!qc.IsConditionTrue())
                        return false;

                return true;
            }
        }
    }
}
