using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
  /// <summary>
  /// Completed quest in user profile. Wraps global catalog and raw data in the user profile.
  /// </summary>
  public class UPQuestCompleted
  {
    /// <summary>
    /// Loads a completed quest, resolving its description by id from the catalog.
    /// </summary>
    public UPQuestCompleted(JMQuestCompleted questRaw)
    {
      QuestRaw = questRaw;
      QuestDescription = CatalogManager.Shared.QuestsCatalogManager.GetQuest(questRaw.id);
    }
    /// <summary>
    /// Creates a new completed-quest record for a catalog quest.
    /// </summary>
    public UPQuestCompleted(Quest quest)
    {
      QuestRaw = new JMQuestCompleted(quest.XmlModel.id);
      QuestDescription = quest;
    }

    #region Public Properties

    /// <summary>
    /// Gets the quest raw.
    /// </summary>
    /// <value>The quest raw.</value>
    public JMQuestCompleted QuestRaw
    {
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
    /// Gets the reward.
    /// </summary>
    /// <value>The reward.</value>
    public Reward Reward
    {
      get
      {
        return QuestDescription.Reward;
      }
    }

    #endregion
  }
}
