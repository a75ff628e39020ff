using System.Linq;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Unlock term: the player must have completed every listed quest.
    /// </summary>
    public class QuestCondition
    {
        public QuestCondition(Quest[] quests)
        {
            Quests = quests;
        }

        public Quest[] Quests { get; private set; }

        public override string ToString()
        {
            return Quests.Aggregate("Quests:", (current, item) => current + " " + item.XmlModel.id);
        }
    }
}
