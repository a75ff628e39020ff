/*
 * XML model of unlock requirements: a list of UnlockCondition variants, each a mixed run of terms
 * such as a level, a money price, friend asks, a neighbour count or lists of linked items, quests
 * and sponsors.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    public class UnlockConditions
    {
        [XmlElement("UnlockCondition")] public UnlockCondition[] UnlockCondition;
    }

    /// <summary>
    /// One unlock variant: all of its terms must hold. Items and ItemsElementName are parallel.
    /// </summary>
    [Serializable]
    public class UnlockCondition
    {
        /// <summary>
        /// Entries keep document order; four choices are plain ints, so the ItemsElementName entry
        /// at the same index is the only way to know whether, say, a 5 is a level or a price.
        /// </summary>
        [XmlElement("AskFriend", typeof(int))]
        [XmlElement("BuyForMoney", typeof(int))]
        [XmlElement("Items", typeof(UnlockConditionItems))]
        [XmlElement("Level", typeof(int))]
        [XmlElement("NeighboursNumber", typeof(int))]
        [XmlElement("Quests", typeof(UnlockConditionQuests))]
        [XmlElement("Sponsors", typeof(UnlockConditionSponsors))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName;
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        AskFriend,
        BuyForMoney,
        Items,
        Level,
        NeighboursNumber,
        Quests,
        Sponsors,
    }

    public class UnlockConditionItems { [XmlElement("ItemLink")] public ObjectLink[] ItemLink; }
    public class UnlockConditionQuests { [XmlElement("QuestLink")] public ObjectLink[] QuestLink; }
    public class UnlockConditionSponsors { [XmlElement("SponsorLink")] public ObjectLink[] SponsorLink; }
}
