/*
 * Watches the triggers of a quest that has not started and reports once, when every trigger holds.
 * Init creates one trigger controller per Quest.Triggers entry through the factory, passing
 * TriggerBecameReady as the notifier. It then checks readiness itself. The callback is nulled
 * after its first call, so it fires at most once.
 */
using System;
using System.Collections.Generic;

using Debug = IxleNor.Debug;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;

using Random = System.Random;

using log4net;

namespace SocialFishing.Quests
{
   public class PotentialQuestController
   {
      private bool m_initialized;
      private Action<PotentialQuestController> m_potentialQuestReady;

      public PotentialQuestController(Action<PotentialQuestController> potentialQuestReady, Quest quest)
      {
         m_potentialQuestReady = potentialQuestReady;
         Quest = quest;
         QuestTriggers = new List<IQuestTriggerController>();

         m_initialized = false;
      }

      private static readonly ILog LOG = LogManager.GetLogger(typeof(PotentialQuestController));

      public void Init(UPProfile userProfile)
      {
         // Set before the triggers are created, so the assert in TriggerBecameReady holds if a
         // trigger reports during its creation.
         m_initialized = true;

         foreach (var triggerDescr in Quest.Triggers)
            QuestTriggers.Add(QuestTriggerControllerFactory.CreateQuestTriggerController(TriggerBecameReady, triggerDescr, userProfile));

         // A quest with zero triggers counts as ready immediately and reports here.
         if (IsQuestReady && m_potentialQuestReady != null)
         {
            m_potentialQuestReady(this);
            m_potentialQuestReady = null;
         }
      }

      /// <summary>
      /// Resets only the triggers; a callback already used stays null.
      /// </summary>
      public void Reset()
      {
         foreach (var trigger in QuestTriggers)
            trigger.Reset();
      }

      private void TriggerBecameReady(IQuestTriggerController trigger)
      {
         Debug.Assert(m_initialized);

         LOG.Debug("TriggerBecameReady (" + Quest.XmlModel.id + "): " + trigger.GetType());

         // While Init is still adding controllers, reports are ignored. For example, with 3
         // triggers a report at count 1 returns here, and the check at the end of Init covers it.
         if (QuestTriggers.Count != Quest.Triggers.Length)
            return;

         foreach (var condition in QuestTriggers)
            if (!condition.IsConditionTrue())
               return;

         if (m_potentialQuestReady != null)
         {
            m_potentialQuestReady(this);
            m_potentialQuestReady = null;
         }
      }

      public Quest Quest { get; private set; }
      public List<IQuestTriggerController> QuestTriggers { get; private set; }

      /// <summary>
      /// Asserts that Init ran and created every trigger controller.
      /// </summary>
      public bool IsQuestReady
      {
         get
         {
            Debug.Assert(QuestTriggers.Count == Quest.Triggers.Length);
            Debug.Assert(m_initialized);

            foreach (var condition in QuestTriggers)
               if (!condition.IsConditionTrue())
                  return false;

            return true;
         }
      }
   }
}
