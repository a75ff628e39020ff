/*
 * Maps a building entry of the catalog XML onto plain classes for XmlSerializer. Building holds
 * the shop data and its links, and BuildingAbilities holds a mixed list of ability elements. The
 * remaining classes describe each ability and the slot layouts that PlayerSite reuses. All
 * references to other catalog entries are ObjectLink ids.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class Building
    {
        /// <summary>
        /// Read from an attribute of the Building element; the other members are child elements.
        /// </summary>
        [XmlAttribute] public string id;
        public string Name;
        public Asset Image;
        public Asset MapImage;
        public Cost Cost;
        public UnlockConditions UnlockConditions;
        public SlotTypeLinks SlotTypes;
        public BuildingAbilities Abilities;
    }

    /// <summary>
    /// Items and ItemsElementName are parallel; the element name tells what each item is.
    /// </summary>
    public class BuildingAbilities
    {
        /// <summary>
        /// Each attribute maps one element name to a type. MaximumClientsBonus and
        /// MaximumEnergyBonus both map to int, so the type alone cannot tell them apart. For
        /// example, reading the clients bonus means checking that ItemsElementName[i] is
        /// ItemsChoiceType1.MaximumClientsBonus and then unboxing Items[i] as int.
        /// </summary>
        [XmlElement("BaitGeneration", typeof(BuildingBaitGeneration))]
        [XmlElement("CoinsIncome", typeof(BuildingCoinsIncome))]
        [XmlElement("FishBreedingUnlock", typeof(BuildingFishBreedingUnlock))]
        [XmlElement("LootCollectionUnlock", typeof(BuildingLootCollectionUnlock))]
        [XmlElement("MaximumClientsBonus", typeof(int))]
        [XmlElement("MaximumEnergyBonus", typeof(int))]
        [XmlElement("RecordsUnlock", typeof(BuildingRecordsUnlock))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        /// <summary>
        /// XmlIgnore keeps this array out of the XML itself. The serializer fills it through the
        /// XmlChoiceIdentifier link on Items, one entry per item in the same order.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName;
    }

    /// <summary>
    /// Member names must match the element names in the XmlElement attributes on Items exactly,
    /// because the serializer pairs them by name. IncludeInSchema false keeps this helper enum out
    /// of generated schemas.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {
        BaitGeneration,
        CoinsIncome,
        FishBreedingUnlock,
        LootCollectionUnlock,
        MaximumClientsBonus,
        MaximumEnergyBonus,
        RecordsUnlock,
    }

    public class BuildingCoinsIncome
    {
        public float IncomeAmount;
        public float CollectionPeriod;
    }

    public class BuildingBaitGeneration
    {
        public float Amount;
        public float CollectionPeriod;
        public ObjectLink BaitItemLink;
    }

    public class BuildingFishBreedingUnlock
    {
        public bool AllowToStore;
        public bool AllowToBreed;
        public bool AllowToRemove;
    }

    /// <summary>
    /// Has no members: the element's presence in Abilities is the whole ability.
    /// </summary>
    public class BuildingLootCollectionUnlock
    {
    }

    public class BuildingRecordsUnlock
    {
        public float Duration;
        public BuildingRecordsUnlockTerm Term;
        public BuildingRecordsUnlockPrizes Prizes;
    }

    public class BuildingRecordsUnlockTerm
    {
        /// <summary>
        /// A Term element holds exactly one of these two children, and the runtime type of Item
        /// shows which one was read.
        /// </summary>
        [XmlElement("MaximumFishWeight", typeof(BuildingRecordsUnlockTermMaximumFishWeight))]
        [XmlElement("TotalFishWeight", typeof(BuildingRecordsUnlockTermTotalFishWeight))]
        public object Item;
    }

    public class BuildingRecordsUnlockTermMaximumFishWeight
    {
    }

    public class BuildingRecordsUnlockTermTotalFishWeight
    {
    }

    public class BuildingRecordsUnlockPrizes
    {
        /// <summary>
        /// XmlElement with a name makes each RecordPrize a direct child of Prizes, with no extra
        /// list element between them.
        /// </summary>
        [XmlElement("RecordPrize")] public BuildingRecordsUnlockPrizesRecordPrize[] RecordPrize;
    }

    public class BuildingRecordsUnlockPrizesRecordPrize
    {
        public float MaxResult;
        public Reward Reward;
    }

    public class BuildingSlots
    {
        [XmlElement("BuildingSlot")] public BuildingSlot[] BuildingSlot;
    }

    public class BuildingSlot
    {
        public int Index;
        public ObjectLink SlotTypeLink;
        public BuildingSlotBlockedBuildingSlots BlockedBuildingSlots;
    }

    public class BuildingSlotBlockedBuildingSlots
    {
        [XmlElement("BlockedBuildingSlotLink")] public BlockedBuildingSlotLink[] BlockedBuildingSlotLink;
    }

    public class BlockedBuildingSlotLink
    {
        [XmlAttribute] public int index;
    }

    public class PlantSlots
    {
        [XmlElement("PlantSlot")] public PlantSlotsPlantSlot[] PlantSlot;
    }

    public class PlantSlotsPlantSlot
    {
        public int Index;
        public ObjectLink SlotTypeLink;
    }
}
