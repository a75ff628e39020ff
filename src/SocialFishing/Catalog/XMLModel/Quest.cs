/*
 * Models quests for XmlSerializer. A quest lists triggers (the *QT classes) and conditions (the
 * *QC classes) in mixed object arrays. Through XmlArrayItem, Triggers and Conditions are wrapper
 * elements whose children are named after the classes, for example a LevelQT element inside
 * Triggers. Each entry's runtime type tells which kind was read. Every condition derives from
 * QuestConditionBase and adds its own optional links and amounts.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class Quest
    {
        [XmlAttribute] public string id;
        public string Name;
        public string Description;
        public Asset Picture;
        public Asset PanelPicture;
        public bool IsPopup;
        public bool IsControlPoint;
        public bool Enabled;
        /// <summary>
        /// When the element is absent, Enabled is false and EnabledSpecified is false. Only
        /// EnabledSpecified tells an absent element apart from an explicit false.
        /// </summary>
        [XmlIgnore] public bool EnabledSpecified;
        /// <summary>Any of the *QT classes.</summary>
        [XmlArrayItem(typeof(ClientTypeAppearQT))]
        [XmlArrayItem(typeof(CompletedQuestQT))]
        [XmlArrayItem(typeof(InventoryQT))]
        [XmlArrayItem(typeof(LevelQT))]
        [XmlArrayItem(typeof(NeighboursCountQT))]
        [XmlArrayItem(typeof(SpecificQT))]
        public object[] Triggers;

        /// <summary>Any of the *QC classes.</summary>
        [XmlArrayItem(typeof(AcquireLargeStockOfFishQC))]
        [XmlArrayItem(typeof(AddFishToLakeQC))]
        [XmlArrayItem(typeof(AskForHelpQC))]
        [XmlArrayItem(typeof(BuildBuildingQC))]
        [XmlArrayItem(typeof(BuyFishSpeciesQC))]
        [XmlArrayItem(typeof(BuyInventoryQC))]
        [XmlArrayItem(typeof(BuyLakeQC))]
        [XmlArrayItem(typeof(CatchFishesQC))]
        [XmlArrayItem(typeof(CatchLootQC))]
        [XmlArrayItem(typeof(ClearPlantQC))]
        [XmlArrayItem(typeof(ClearingFindingsQC))]
        [XmlArrayItem(typeof(CollectBaitsFromBuildingsQC))]
        [XmlArrayItem(typeof(CollectFromBuildingsQC))]
        [XmlArrayItem(typeof(CompetitonResultQC))]
        [XmlArrayItem(typeof(CompleteFishSpeciesCollectionQC))]
        [XmlArrayItem(typeof(CompleteLootsCollectionQC))]
        [XmlArrayItem(typeof(EarnCoinsQC))]
        [XmlArrayItem(typeof(FishSpeciesAmountQC))]
        [XmlArrayItem(typeof(FishWasCaughtQC))]
        [XmlArrayItem(typeof(FishingFriendLakeQC))]
        [XmlArrayItem(typeof(FriendCompetitonResultQC))]
        [XmlArrayItem(typeof(GetInvitationQC))]
        [XmlArrayItem(typeof(GiveGiftsQC))]
        [XmlArrayItem(typeof(HasBuildingQC))]
        [XmlArrayItem(typeof(HasFishInInventoryQC))]
        [XmlArrayItem(typeof(HasInInventoryQC))]
        [XmlArrayItem(typeof(HasResourceQC))]
        [XmlArrayItem(typeof(HasSponsorQC))]
        [XmlArrayItem(typeof(HelpFriendInBuildingsQC))]
        [XmlArrayItem(typeof(JoinTournamentQC))]
        [XmlArrayItem(typeof(NoBuildingQC))]
        [XmlArrayItem(typeof(NoInInventoryQC))]
        [XmlArrayItem(typeof(RecordAttemptQC))]
        [XmlArrayItem(typeof(RemoveFishFromLakeQC))]
        [XmlArrayItem(typeof(RiseReputationQC))]
        [XmlArrayItem(typeof(SellInventoryQC))]
        [XmlArrayItem(typeof(SellLargeStockOfFishQC))]
        [XmlArrayItem(typeof(ServeClientsQC))]
        [XmlArrayItem(typeof(SpecificQC))]
        [XmlArrayItem(typeof(TravelToLocationQC))]
        [XmlArrayItem(typeof(UpgradeBuildingQC))]
        [XmlArrayItem(typeof(UseFishFoodQC))]
        [XmlArrayItem(typeof(VisitFriendQC))]
        [XmlArrayItem(typeof(WinTournamentQC))]
        public object[] Conditions;

        /// <summary>
        /// Uses the same Reward type as loot collections, client types and lottery prizes.
        /// </summary>
        public Reward Reward;
    }

    /// <summary>
    /// Trigger classes that list links hold them as flat arrays, so several ClientTypeLink children
    /// under one ClientTypeAppearQT give several array entries.
    /// </summary>
    public class ClientTypeAppearQT { [XmlElement("ClientTypeLink")] public ObjectLink[] ClientTypeLink; }
    public class CompletedQuestQT { [XmlElement("QuestLink")] public ObjectLink[] QuestLink; }
    public class InventoryQT { [XmlElement("InventoryItemLink")] public ObjectLink[] InventoryItemLink; }
    public class LevelQT { public int Level; }
    public class NeighboursCountQT { public int Count; }
    /// <summary>
    /// SpecificQT and SpecificQC name their event by enum member, read from the Type element text
    /// as the member name, so renaming a member changes which XML can be read.
    /// </summary>
    public class SpecificQT { public SpecificQTType Type; }

    /// <summary>
    /// Member names are the exact strings a SpecificQT Type element may hold. An unknown string
    /// makes XmlSerializer fail with InvalidOperationException, and the same holds for
    /// SpecificQCType below.
    /// </summary>
    public enum SpecificQTType
    {
        LootCaught,
        FirstSponsorAppears,
        MonsterCaught,
        NeighbourWithRecordBuilding,
        SomethingBroken,
        TrophyCaught,
        WorldMapOpened,
        CountryMapOpened,
        SiteViewOpened,
        NeighborVisited,
    }

    public enum SpecificQCType
    {
        FixItem,
        HaveNewNeighbour,
        HurryByAskingHelp,
        WaitEnergyRestoring,
        FishEscaped,
    }

    /// <summary>
    /// Members every quest condition has. Absent links are null, meaning "any".
    /// </summary>
    public class QuestConditionBase
    {
        /// <summary>
        /// Each condition element carries its own id attribute. CompleteForMoney 0 with
        /// CompleteForMoneySpecified false means the element was absent.
        /// </summary>
        [XmlAttribute] public string id;
        public string Description;
        public int CompleteForMoney;
        [XmlIgnore] public bool CompleteForMoneySpecified;
    }

    /// <summary>
    /// Count fields are plain ints with no Specified flag, so an absent Count element reads as 0
    /// and cannot be told apart from an explicit 0.
    /// </summary>
    public class AcquireLargeStockOfFishQC : QuestConditionBase { public ObjectLink FishSpeciesLink; public int Count; }
    public class AddFishToLakeQC : QuestConditionBase { public ObjectLink LakeLink; public ObjectLink FishSpeciesLink; }
    public class AskForHelpQC : QuestConditionBase { public int Count; }
    public class BuildBuildingQC : QuestConditionBase { public ObjectLink BuildingLink; public int Count; }
    public class BuyFishSpeciesQC : QuestConditionBase { public ObjectLink FishSpeciesLink; }
    public class BuyInventoryQC : QuestConditionBase { public ObjectLink InventoryItemLink; public int Count; }
    public class BuyLakeQC : QuestConditionBase { public ObjectLink LakeLink; }
    public class CatchLootQC : QuestConditionBase { public ObjectLink LocationLink; public int Count; }
    public class ClearPlantQC : QuestConditionBase { public ObjectLink PlantSlotTypeLink; public int Count; }
    public class ClearingFindingsQC : QuestConditionBase { public int Count; }
    public class CollectBaitsFromBuildingsQC : QuestConditionBase { public int Count; }
    public class CompetitonResultQC : QuestConditionBase { public int Count; public int MinPlace; }
    public class CompleteFishSpeciesCollectionQC : QuestConditionBase { public ObjectLink FishSpeciesCollectionLink; public int Count; }
    public class CompleteLootsCollectionQC : QuestConditionBase { public ObjectLink LootCollectionLink; public int Count; }
    public class EarnCoinsQC : QuestConditionBase { public int Count; }
    /// <summary>
    /// Amount is a FishSpeciesAmount, so a missing Amount element reads as none.
    /// </summary>
    public class FishSpeciesAmountQC : QuestConditionBase { public ObjectLink LakeLink; public ObjectLink FishSpeciesLink; public FishSpeciesAmount Amount; }
    public class FishWasCaughtQC : QuestConditionBase { public ObjectLink FishSpeciesLink; public int Count; }
    public class FishingFriendLakeQC : QuestConditionBase { public ObjectLink FriendLink; public int Count; }
    public class FriendCompetitonResultQC : QuestConditionBase { public int Count; public int MinPlace; public bool IsUniqueFriends; }
    public class GetInvitationQC : QuestConditionBase { public ObjectLink InventoryItemLink; }
    public class GiveGiftsQC : QuestConditionBase { public int Count; }
    public class HasBuildingQC : QuestConditionBase { public ObjectLink BuildingLink; public int Count; }
    public class HasFishInInventoryQC : QuestConditionBase { public ObjectLink FishSpeciesLink; }
    public class HasInInventoryQC : QuestConditionBase { public ObjectLink InventoryItemLink; public int Count; }
    /// <summary>
    /// All four amounts read as 0 when absent, with no flag showing which ones were given.
    /// </summary>
    public class HasResourceQC : QuestConditionBase { public int Coins; public int Money; public int Reputation; public int Attraction; }
    public class HasSponsorQC : QuestConditionBase { public ObjectLink SponsorLink; }
    public class HelpFriendInBuildingsQC : QuestConditionBase { public ObjectLink FriendLink; public int Count; }
    public class JoinTournamentQC : QuestConditionBase { public ObjectLink TournamentLink; public int Count; public bool IsAdvanced; }
    public class NoBuildingQC : QuestConditionBase { public ObjectLink BuildingLink; }
    public class NoInInventoryQC : QuestConditionBase { public ObjectLink InventoryItemLink; }
    public class RecordAttemptQC : QuestConditionBase { public ObjectLink FriendLink; public int Count; }
    public class RemoveFishFromLakeQC : QuestConditionBase { public ObjectLink LakeLink; public ObjectLink FishSpeciesLink; }
    public class RiseReputationQC : QuestConditionBase { public int Reputation; }
    public class SellInventoryQC : QuestConditionBase { public ObjectLink InventoryItemLink; public int Count; }
    public class SellLargeStockOfFishQC : QuestConditionBase { public int Count; }
    public class ServeClientsQC : QuestConditionBase { public ObjectLink ClientTypeLink; public int Count; }
    public class SpecificQC : QuestConditionBase { public SpecificQCType Type; }
    public class TravelToLocationQC : QuestConditionBase { public ObjectLink LocationLink; }
    public class UpgradeBuildingQC : QuestConditionBase { public ObjectLink BuildingLink; public int Count; }
    public class UseFishFoodQC : QuestConditionBase { public ObjectLink FishFoodLink; public int Count; }
    public class VisitFriendQC : QuestConditionBase { public ObjectLink FriendLink; public int Count; }
    public class WinTournamentQC : QuestConditionBase { public ObjectLink TournamentLink; public int Count; public bool IsAdvanced; }

    /// <summary>
    /// Each optional flag, and WeightAtLeast, comes with a Specified field. For example, an
    /// IsMonster element holding false gives IsMonster false with IsMonsterSpecified true, while no
    /// IsMonster element leaves both false.
    /// </summary>
    public class CatchFishesQC : QuestConditionBase
    {
        public int Count;
        public ObjectLink FishSpeciesLink;
        public ObjectLink LocationLink;
        public ObjectLink LureLink;
        public ObjectLink BaitLink;
        public ObjectLink FishFoodLink;
        public ObjectLink ReelLink;
        public ObjectLink RodLink;
        public bool IsMonster;
        [XmlIgnore] public bool IsMonsterSpecified;
        public bool WithHardROE;
        [XmlIgnore] public bool WithHardROESpecified;
        public bool IsTrophy;
        [XmlIgnore] public bool IsTrophySpecified;
        public float WeightAtLeast;
        [XmlIgnore] public bool WeightAtLeastSpecified;
    }

    /// <summary>
    /// Item holds a boxed int read from either a Coins or a Count element. Both map to int, so
    /// ItemElementName records which one it was, and reading the amount means unboxing Item after
    /// checking ItemElementName.
    /// </summary>
    public class CollectFromBuildingsQC : QuestConditionBase
    {
        public ObjectLink BuildingLink;

        [XmlElement("Coins", typeof(int))]
        [XmlElement("Count", typeof(int))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;

        /// <summary>
        /// A single value rather than an array because Item is a single object. XmlIgnore keeps it
        /// out of the XML, and the serializer sets it from the element name it read.
        /// </summary>
        [XmlIgnore] public ItemChoiceType2 ItemElementName;
    }

    /// <summary>
    /// Coins and Count must match the element names on Item. IncludeInSchema false keeps this
    /// helper enum out of generated schemas.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        Coins,
        Count,
    }
}
