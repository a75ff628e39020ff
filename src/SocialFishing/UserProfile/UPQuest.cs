using System;
using System.Collections.Generic;

using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	/// <summary>
	/// Quest in user profile. Wraps global catalog and raw data in the user profile.
	/// </summary>
	public class UPQuest
  {
    /// <summary>
    /// Loads a saved quest. The catalog quest must have one condition per saved state, in the same
    /// order.
    /// </summary>
    public UPQuest(JMQuest questRaw)
    {
      QuestRaw = questRaw;
      QuestDescription = CatalogManager.Shared.QuestsCatalogManager.GetQuest(questRaw.id);
      States = new List<UPQuestConditionState>();

      IxleNor.Debug.Assert(QuestDescription.Conditions.Length == questRaw.states.Count, "Quest states have been corrupted: " +questRaw.id  + "/" + QuestDescription.Conditions.Length + "/" + questRaw.states.Count);

      foreach (var state in questRaw.states)
      {
        States.Add(new UPQuestConditionState(state));
      }
    }

    /// <summary>
    /// Creates a new quest with one empty condition state per catalog condition, added to both the
    /// raw and wrapped lists so they stay the same length.
    /// </summary>
    public UPQuest(Quest quest)
    {
      QuestRaw = new JMQuest(quest.XmlModel.id);
      QuestDescription = quest;
      States = new List<UPQuestConditionState>();

      for (int i = 0; i < QuestDescription.Conditions.Length; i++)
      {
        JMQuestConditionState state = new JMQuestConditionState();
        QuestRaw.states.Add(state);
        States.Add(new UPQuestConditionState(state));
      }
    }
		#region Public Properties

    /// <summary>
    /// Gets the quest raw.
    /// </summary>
    /// <value>The quest raw.</value>
    public JMQuest QuestRaw {
			get;
	    private set;
    }

    /// <summary>
    /// Gets the quest description.
    /// </summary>
    /// <value>The quest description.</value>
    public Quest QuestDescription
    {
	    get;
	    private set;
    }

    /// <summary>
    /// Condition states in the order of QuestDescription.Conditions.
    /// </summary>
    public List<UPQuestConditionState> States { get; private set; }

    /// <summary>
		/// Gets the reward.
		/// </summary>
		/// <value>The reward.</value>
		public Reward Reward {
			get {
        return QuestDescription.Reward;
      }
		}

		#endregion
	}
}
