/*
 * Declares the root of the catalog XML and the small shared types that the other model files use.
 * XmlSerializer reads the Catalog element into Catalog, and each section wrapper holds one array
 * of entries. Entries refer to one another only through ObjectLink ids, so the deserialized data
 * is a tree of plain objects until something resolves those ids.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    /// <summary>
    /// Root of the game catalog XML (Resources/_Catalog/Catalog); one member per catalog section.
    /// </summary>
    [Serializable]
    [XmlRoot("Catalog", Namespace = "", IsNullable = false)]
    public class Catalog
    {
        /// <summary>
        /// Element names default to member names, so each section is read from a child element
        /// named like the field. A missing section leaves its field null.
        /// </summary>
        public CatalogFishSpeciesCatalog FishSpeciesCatalog;
        public CatalogFishSpeciesCollectionsCatalog FishSpeciesCollectionsCatalog;
        public CatalogFishingLocationFeaturesCatalog FishingLocationFeaturesCatalog;
        public CatalogFishingLocationRegionsCatalog FishingLocationRegionsCatalog;
        public CatalogFishingLocationsCatalog FishingLocationsCatalog;
        /// <summary>
        /// InventoryCatalog breaks the Catalog* type naming of the other sections; its element is
        /// still named InventoryCatalog, after the field.
        /// </summary>
        public InventoryCatalog InventoryCatalog;
        public CatalogSponsorsCatalog SponsorsCatalog;
        public CatalogSpecialOffersCatalog SpecialOffersCatalog;
        public CatalogBuildingSlotTypesCatalog BuildingSlotTypesCatalog;
        public CatalogBuildingsCatalog BuildingsCatalog;
        public CatalogClientTypesCatalog ClientTypesCatalog;
        public CatalogLootsCatalog LootsCatalog;
        public CatalogLootsCollectionsCatalog LootsCollectionsCatalog;
        public CatalogPlantSlotTypesCatalog PlantSlotTypesCatalog;
        public CatalogPlantsCatalog PlantsCatalog;
        /// <summary>
        /// PlayerSite is a single element rather than a list, and it has no Catalog* section
        /// wrapper.
        /// </summary>
        public PlayerSite PlayerSite;
        public CatalogConstantsCatalog ConstantsCatalog;
        public CatalogGiftsCatalog GiftsCatalog;
        public CatalogLotteryPrizesCatalog LotteryPrizesCatalog;
        public CatalogRequestTemplatesCatalog RequestTemplatesCatalog;
        public CatalogPostTemplatesCatalog PostTemplatesCatalog;
        public CatalogTournamentsCatalog TournamentsCatalog;
        public CatalogQuestsCatalog QuestsCatalog;
        public CatalogPurchaseProductsCatalog PurchaseProductsCatalog;
        public CatalogTutorialCatalog TutorialCatalog;
        public CatalogAgesCatalog AgesCatalog;
        public CatalogSexesCatalog SexesCatalog;
        public CatalogCountriesCatalog CountriesCatalog;
    }

    /// <summary>
    /// Every Catalog* wrapper holds one flat array. XmlElement with a name makes the entries direct
    /// children of the section element, for example FishSpecies elements straight under
    /// FishSpeciesCatalog, with no list element between them.
    /// </summary>
    public class CatalogFishSpeciesCatalog { [XmlElement("FishSpecies")] public FishSpecies[] FishSpecies; }
    public class CatalogFishSpeciesCollectionsCatalog { [XmlElement("FishSpeciesCollection")] public FishSpeciesCollection[] FishSpeciesCollection; }
    public class CatalogFishingLocationFeaturesCatalog { [XmlElement("FishingLocationFeature")] public FishingLocationFeature[] FishingLocationFeature; }
    /// <summary>
    /// The region entries use the type FishingLocationRegion1, while the element is still named
    /// FishingLocationRegion.
    /// </summary>
    public class CatalogFishingLocationRegionsCatalog { [XmlElement("FishingLocationRegion")] public FishingLocationRegion1[] FishingLocationRegion; }
    public class CatalogFishingLocationsCatalog { [XmlElement("FishingLocation")] public FishingLocation[] FishingLocation; }
    public class CatalogSponsorsCatalog { [XmlElement("Sponsor")] public Sponsor[] Sponsor; }
    public class CatalogSpecialOffersCatalog { [XmlElement("SpecialOffer")] public SpecialOffer[] SpecialOffer; }
    public class CatalogBuildingSlotTypesCatalog { [XmlElement("BuildingSlotType")] public BuildingSlotType[] BuildingSlotType; }
    public class CatalogBuildingsCatalog { [XmlElement("Building")] public Building[] Building; }
    public class CatalogClientTypesCatalog { [XmlElement("ClientType")] public ClientType[] ClientType; }
    public class CatalogLootsCatalog { [XmlElement("Loot")] public Loot[] Loot; }
    public class CatalogLootsCollectionsCatalog { [XmlElement("LootsCollection")] public LootsCollection[] LootsCollection; }
    public class CatalogPlantSlotTypesCatalog { [XmlElement("PlantSlotType")] public PlantSlotType[] PlantSlotType; }
    public class CatalogPlantsCatalog { [XmlElement("Plant")] public Plant[] Plant; }
    public class CatalogConstantsCatalog { [XmlElement("Constant")] public ConstantsCatalogConstant[] Constant; }
    public class CatalogGiftsCatalog { [XmlElement("Gift")] public Gift[] Gift; }
    public class CatalogLotteryPrizesCatalog { [XmlElement("LotteryPrize")] public LotteryPrize[] LotteryPrize; }
    public class CatalogRequestTemplatesCatalog { [XmlElement("RequestTemplate")] public RequestTemplate[] RequestTemplate; }
    /// <summary>
    /// Entries of PostTemplatesCatalog are read from ShareTemplate elements.
    /// </summary>
    public class CatalogPostTemplatesCatalog { [XmlElement("ShareTemplate")] public ShareTemplate[] ShareTemplate; }
    public class CatalogTournamentsCatalog { [XmlElement("Tournament")] public Tournament[] Tournament; }
    public class CatalogQuestsCatalog { [XmlElement("Quest")] public Quest[] Quest; }
    public class CatalogPurchaseProductsCatalog { [XmlElement("PurchaseProduct")] public PurchaseProductsCatalogPurchaseProduct[] PurchaseProduct; }
    public class CatalogTutorialCatalog { [XmlElement("TutorialSection")] public TutorialSection[] TutorialSection; }
    public class CatalogAgesCatalog { [XmlElement("Age")] public Age[] Age; }
    public class CatalogSexesCatalog { [XmlElement("Sex")] public Sex[] Sex; }
    public class CatalogCountriesCatalog { [XmlElement("Country")] public Country[] Country; }

    /// <summary>
    /// A reference to another catalog object by its id.
    /// </summary>
    public class ObjectLink
    {
        /// <summary>
        /// Read from an id attribute on the link element. This is the value UnlockCondition passes
        /// to the sponsor, inventory and quest lookups.
        /// </summary>
        [XmlAttribute] public string id;
    }

    /// <summary>
    /// Resource path of a picture, with '/' separators.
    /// </summary>
    public class Asset
    {
        /// <summary>
        /// Path is an attribute. An absent Path attribute leaves Path null, while an absent Asset
        /// element leaves the whole Asset null.
        /// </summary>
        [XmlAttribute] public string Path;
    }

    /// <summary>
    /// Coins and Money are separate amounts, and an absent element leaves its field at 0.
    /// </summary>
    public class Cost
    {
        public int Coins;
        public int Money;
    }

    /// <summary>
    /// Wraps a Cost in one more element, so the XML for a price nests a Cost element inside the
    /// Price element.
    /// </summary>
    public class Price
    {
        public Cost Cost;
    }

    public class Coordinates
    {
        public float X;
        public float Y;
    }

    /// <summary>
    /// Shared by Building and Plant to list slot type ids as direct SlotTypeLink children.
    /// </summary>
    public class SlotTypeLinks
    {
        [XmlElement("SlotTypeLink")] public ObjectLink[] SlotTypeLink;
    }

    /// <summary>
    /// Both the key and the value are attributes, and the value is kept as the string that was
    /// read.
    /// </summary>
    public class ConstantsCatalogConstant
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string value;
    }

    /// <summary>
    /// The slot type sections carry only an id, which slot type links point to.
    /// </summary>
    public class BuildingSlotType { [XmlAttribute] public string id; }
    public class PlantSlotType { [XmlAttribute] public string id; }

    public class Plant
    {
        [XmlAttribute] public string id;
        public SlotTypeLinks SlotTypes;
    }

    /// <summary>
    /// Small lookup lists, each entry with an id attribute and a Name element.
    /// </summary>
    public class Age { [XmlAttribute] public string id; public string Name; }
    public class Sex { [XmlAttribute] public string id; public string Name; }
    public class Country { [XmlAttribute] public string id; public string Name; }

    public class RequestTemplate
    {
        [XmlAttribute] public string id;
        public string Message;
    }

    public class ShareTemplate
    {
        [XmlAttribute] public string id;
        public string Name;
        public string Caption;
        public string Description;
        /// <summary>
        /// Image and Link are plain strings here, not Asset elements.
        /// </summary>
        public string Image;
        public string Link;
    }

    public class Sponsor
    {
        [XmlAttribute] public string id;
        public string Name;
        public Asset Picture;
        public Asset PanelPicture;
        public int ReputationNeeded;
    }

    public class LotteryPrize
    {
        public int DaysInRow;
        public Reward Reward;
    }

    /// <summary>
    /// Coins and the linked Items are separate parts of one gift. UnlockConditions uses the same
    /// type as buildings, fish species and inventory items.
    /// </summary>
    public class Gift
    {
        [XmlAttribute] public string id;
        public string Title;
        public int Coins;
        public UnlockConditions UnlockConditions;
        public GiftItems Items;
    }

    public class GiftItems { [XmlElement("ItemLink")] public ObjectLink[] ItemLink; }

    public class SpecialOffer
    {
        [XmlAttribute] public string id;
        public float Discount;
        public int Duration;
        public SpecialOfferPack Pack;
    }

    /// <summary>
    /// A pack may list buildings, fish species and inventory items together; each list stays null
    /// when its element is absent.
    /// </summary>
    public class SpecialOfferPack
    {
        public SpecialOfferPackBuildings Buildings;
        public FishSpeciesLinks FishSpeciesList;
        public SpecialOfferPackInventories Inventories;
    }

    public class SpecialOfferPackBuildings { [XmlElement("BuildingLink")] public ObjectLink[] BuildingLink; }
    public class SpecialOfferPackInventories { [XmlElement("InventoryLink")] public ObjectLink[] InventoryLink; }

    public class ClientType
    {
        [XmlAttribute] public string id;
        public string Title;
        public Asset Image;
        public Asset AttractionLevelPicture;
        public int MinimumAttraction;
        public float NumberCoefficient;
        public float EventChance;
        public Reward Reward;
        public ClientTypePossibleEvents PossibleEvents;
    }

    /// <summary>
    /// Each Reward element under PossibleEvents becomes one array entry, in document order.
    /// </summary>
    public class ClientTypePossibleEvents { [XmlElement("Reward")] public Reward[] Reward; }

    public class TutorialSection
    {
        public string Title;
        public TutorialSectionQuests Quests;
    }

    public class TutorialSectionQuests { [XmlElement("QuestLink")] public ObjectLink[] QuestLink; }

    /// <summary>
    /// Holds one PurchaseProductId element each for FBId, AndroidId and AppleId. A
    /// PurchaseProductId without a ProductId attribute leaves ProductId null.
    /// </summary>
    public class PurchaseProductsCatalogPurchaseProduct
    {
        [XmlAttribute] public string id;
        public string Title;
        public PurchaseProductId FBId;
        public PurchaseProductId AndroidId;
        public PurchaseProductId AppleId;
        public Reward Reward;
    }

    public class PurchaseProductId
    {
        [XmlAttribute] public string ProductId;
    }
}
