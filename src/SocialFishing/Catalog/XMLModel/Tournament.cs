/*
 * XML-serializable tournament definition: a location link, unlock terms, rewards, banned items, an
 * entry fee and a victory term, plus timing and size numbers. The fee and the victory term each
 * hold exactly one choice element. The element's name picks the runtime type of Item and is
 * recorded in ItemElementName, because several choices share a type.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class Tournament
    {
        /// <summary>
        /// Read from the id attribute of the Tournament element, not from a child element.
        /// </summary>
        [XmlAttribute] public string id;
        public string Name;
        public ObjectLink FishingLocationLink;
        public UnlockConditions UnlockConditions;
        public TournamentRewards Rewards;
        public TournamentRestrictedItems RestrictedItems;
        public TournamentEntryFee EntryFee;
        public TournamentVictoryTerm VictoryTerm;
        /// <summary>Minutes; above 0 the tournament is an advanced (periodic) one.</summary>
        public int TimePeriod;
        /// <summary>Minutes.</summary>
        public int Duration;
        public int PlayersNumber;
        public int Difficulty;
    }

    public class TournamentRewards { [XmlElement("Reward")] public Reward[] Reward; }
    public class TournamentRestrictedItems { [XmlElement("ItemLink")] public ObjectLink[] ItemLink; }

    public class TournamentEntryFee
    {
        /// <summary>
        /// Coins and Money both arrive as a boxed int, so only ItemElementName tells a coin fee
        /// from a money fee; an invitation fee arrives as TournamentEntryFeeInvitationItem.
        /// </summary>
        [XmlElement("Coins", typeof(int))]
        [XmlElement("InvitationItem", typeof(TournamentEntryFeeInvitationItem))]
        [XmlElement("Money", typeof(int))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;

        /// <summary>
        /// Filled by the serializer when reading; before writing it has to name the same choice as
        /// the value in Item.
        /// </summary>
        [XmlIgnore] public ItemChoiceType ItemElementName;
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        Coins,
        InvitationItem,
        Money,
    }

    public class TournamentEntryFeeInvitationItem
    {
        public ObjectLink InvitationLink;
    }

    public class TournamentVictoryTerm
    {
        /// <summary>
        /// Two float choices and one int choice share their types, so code reading Item must switch
        /// on ItemElementName, not on the type of Item alone.
        /// </summary>
        [XmlElement("HighestFishSpeciesWeight", typeof(TournamentVictoryTermHighestFishSpeciesWeight))]
        [XmlElement("HighestFishWeight", typeof(float))]
        [XmlElement("SpeciesNumber", typeof(int))]
        [XmlElement("TotalFishSpeciesesWeight", typeof(TournamentVictoryTermTotalFishSpeciesesWeight))]
        [XmlElement("TotalFishesWeight", typeof(float))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;

        [XmlIgnore] public ItemChoiceType1 ItemElementName;
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        HighestFishSpeciesWeight,
        HighestFishWeight,
        SpeciesNumber,
        TotalFishSpeciesesWeight,
        TotalFishesWeight,
    }

    public class TournamentVictoryTermHighestFishSpeciesWeight
    {
        public float Weight;
        public ObjectLink FishSpeciesLink;
    }

    public class TournamentVictoryTermTotalFishSpeciesesWeight
    {
        public float Weight;
        public ObjectLink FishSpeciesLink;
    }
}
