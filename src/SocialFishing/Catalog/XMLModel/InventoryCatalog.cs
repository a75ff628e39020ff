/*
 * Models the inventory section of the catalog. InventoryCatalog has one wrapper per item kind, and
 * each wrapper holds a flat array of that kind. Every kind derives from InventoryCatalogItem, so
 * the shared members such as id, cost and unlock terms read the same way for all twelve.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    /// <summary>
    /// The twelve inventory lists; item ids are unique across all of them.
    /// </summary>
    [Serializable]
    public class InventoryCatalog
    {
        /// <summary>
        /// An absent list element leaves its field null, so a catalog may leave out any item kind.
        /// </summary>
        public InventoryCatalogRodItems RodItems;
        public InventoryCatalogReelAndLineItems ReelAndLineItems;
        public InventoryCatalogLureItems LureItems;
        public InventoryCatalogBaitsItems BaitsItems;
        public InventoryCatalogFishFoodItems FishFoodItems;
        public InventoryCatalogFishFinderItems FishFinderItems;
        public InventoryCatalogTransportItems TransportItems;
        public InventoryCatalogClothItems ClothItems;
        public InventoryCatalogFoodItems FoodItems;
        public InventoryCatalogDrinkItems DrinkItems;
        public InventoryCatalogSupportItems SupportItems;
        public InventoryCatalogTournamentInvitations TournamentInvitations;
    }

    /// <summary>
    /// The element name in each XmlElement selects the derived class. RodItem elements, for
    /// example, are read as RodItem objects with both the base members and the rod members filled.
    /// </summary>
    public class InventoryCatalogRodItems { [XmlElement("RodItem")] public RodItem[] RodItem; }
    public class InventoryCatalogReelAndLineItems { [XmlElement("ReelAndLineItem")] public ReelAndLineItem[] ReelAndLineItem; }
    public class InventoryCatalogLureItems { [XmlElement("LureItem")] public LureItem[] LureItem; }
    public class InventoryCatalogBaitsItems { [XmlElement("BaitsItem")] public BaitsItem[] BaitsItem; }
    public class InventoryCatalogFishFoodItems { [XmlElement("FishFoodItem")] public FishFoodItem[] FishFoodItem; }
    public class InventoryCatalogFishFinderItems { [XmlElement("FishFinderItem")] public FishFinderItem[] FishFinderItem; }
    public class InventoryCatalogTransportItems { [XmlElement("TransportItem")] public TransportItem[] TransportItem; }
    public class InventoryCatalogClothItems { [XmlElement("ClothItem")] public ClothItem[] ClothItem; }
    public class InventoryCatalogFoodItems { [XmlElement("FoodItem")] public FoodItem[] FoodItem; }
    public class InventoryCatalogDrinkItems { [XmlElement("DrinkItem")] public DrinkItem[] DrinkItem; }
    public class InventoryCatalogSupportItems { [XmlElement("SupportItem")] public SupportItem[] SupportItem; }
    public class InventoryCatalogTournamentInvitations { [XmlElement("TournamentInvitationItem")] public TournamentInvitationItem[] TournamentInvitationItem; }

    /// <summary>
    /// Members every inventory item has.
    /// </summary>
    public class InventoryCatalogItem
    {
        /// <summary>
        /// Inherited by every derived item, so the id attribute and these child elements appear on
        /// every item element, such as RodItem or FoodItem.
        /// </summary>
        [XmlAttribute] public string id;
        public string Title;
        public bool AvailableInShop;
        public Asset Image;
        public Cost Cost;
        /// <summary>
        /// Same UnlockConditions type as buildings and fish species use.
        /// </summary>
        public UnlockConditions UnlockConditions;
    }

    public class RodItem : InventoryCatalogItem
    {
        public float Power;
        public float Action;
        public float Length;
    }

    public class ReelAndLineItem : InventoryCatalogItem
    {
        public float LineRetrieve;
        public float LineStrength;
        public float LineCapacity;
    }

    public class LureItem : InventoryCatalogItem
    {
        /// <summary>
        /// Per-species multipliers; a lure with no SpeciesList element leaves it null.
        /// </summary>
        public FishSpeciesMultipliers SpeciesList;
    }

    public class BaitsItem : InventoryCatalogItem
    {
        public int Number;
        public FishSpeciesMultipliers SpeciesList;
    }

    /// <summary>
    /// A DurationTime of 90 means an hour and a half.
    /// </summary>
    public class FishFoodItem : InventoryCatalogItem
    {
        /// <summary>Minutes.</summary>
        public int DurationTime;
        public FishSpeciesMultipliers AffectedFishSpecies;
    }

    public class FishFinderItem : InventoryCatalogItem
    {
        public int NumberOfUses;
        public float ProbabilityBonus;
    }

    /// <summary>
    /// Has no members of its own, so an item of this kind carries only the shared fields.
    /// </summary>
    public class TransportItem : InventoryCatalogItem
    {
    }

    public class ClothItem : InventoryCatalogItem
    {
        public int MaximumStaminaBonus;
    }

    /// <summary>
    /// Under the rule on EnergyBonus, a value of -6 reads as six hours of unlimited energy.
    /// </summary>
    public class FoodItem : InventoryCatalogItem
    {
        /// <summary>Negative: hours of unlimited energy.</summary>
        public int EnergyBonus;
    }

    /// <summary>
    /// StaminaBonus uses the same sign rule as FoodItem.EnergyBonus: -2 reads as two hours of
    /// unlimited stamina.
    /// </summary>
    public class DrinkItem : InventoryCatalogItem
    {
        /// <summary>Negative: hours of unlimited stamina.</summary>
        public int StaminaBonus;
    }

    public class SupportItem : InventoryCatalogItem
    {
        public float Efficienty;
    }

    /// <summary>
    /// Like TransportItem it has only the shared fields; the element name alone marks the item as a
    /// tournament invitation.
    /// </summary>
    public class TournamentInvitationItem : InventoryCatalogItem
    {
    }
}
