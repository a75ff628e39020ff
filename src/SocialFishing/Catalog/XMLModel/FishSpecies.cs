/*
 * Holds the catalog data for fish species: shop prices, fight and weight parameters, and unlock
 * terms. It also holds the lists that pair a species link with a multiplier, and the collections
 * that group species.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class FishSpecies
    {
        [XmlAttribute] public string id;
        public string Name;
        public Asset Image;
        public bool AvailableInShop;
        public Price BuyingPrice;
        public Price StockSellingPrice;
        public float SellingPrice;
        public float Strength;
        public float Aggressiveness;
        public float HardRoeChance;
        public float Experience;
        public bool IsMonster;
        public FishSpeciesWeightDistribution WeightDistribution;
        public int AttractionLevel;
        public bool IsUnique;
        /// <summary>
        /// XmlSerializer sets IsUniqueSpecified to true only when an IsUnique element was read, so
        /// a false IsUnique with IsUniqueSpecified false means the element was absent.
        /// MinPlayerLevelSpecified works the same way for MinPlayerLevel.
        /// </summary>
        [XmlIgnore] public bool IsUniqueSpecified;
        public int MinPlayerLevel;
        [XmlIgnore] public bool MinPlayerLevelSpecified;
        public UnlockConditions UnlockConditions;
    }

    public class FishSpeciesWeightDistribution
    {
        public float Shape;
        public float Scale;
        public float MinWeight;
        public float MaxWeight;
    }

    /// <summary>
    /// Stock level of a species in a lake. The order matters: none &lt; small &lt; normal &lt; abundant.
    /// </summary>
    public enum FishSpeciesAmount
    {
        /// <summary>
        /// The XML holds these member names as text. An absent element of this type leaves the
        /// field at none, since none is 0.
        /// </summary>
        none,
        small,
        normal,
        abundant,
    }

    public class FishSpeciesMultipliers
    {
        [XmlElement("FishSpeciesMultiplier")] public FishSpeciesMultiplier[] FishSpeciesMultiplier;
    }

    public class FishSpeciesMultiplier
    {
        public ObjectLink FishSpeciesLink;
        public float Multiplier;
    }

    public class FishSpeciesCollection
    {
        [XmlAttribute] public string id;
        public string Title;
        public int AttractionLevel;
        public FishSpeciesLinks FishSpeciesList;
    }
}
