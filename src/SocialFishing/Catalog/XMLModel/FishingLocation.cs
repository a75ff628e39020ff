/*
 * Maps fishing locations, their regions and their features onto classes for XmlSerializer. A
 * location reaches species, loot collections, features, tournaments and its region only through
 * ObjectLink ids.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class FishingLocation
    {
        [XmlAttribute] public string id;
        public string Name;
        public Asset Image;
        public Asset Preview;
        public string Scene;
        public Coordinates PinLocation;
        /// <summary>
        /// This FishSpeciesList pairs each species with a multiplier, unlike the plain
        /// FishSpeciesLinks list of a species collection.
        /// </summary>
        public FishSpeciesMultipliers FishSpeciesList;
        public LootCollectionMultipliers LootsCollectionsList;
        public UnlockConditions UnlockConditions;
        public FishingLocationFeatures Features;
        public FishingLocationTournaments Tournaments;
        /// <summary>
        /// Wraps the link in a Region element, so the XML nests RegionLink inside Region.
        /// </summary>
        public FishingLocationRegion Region;
    }

    public class FishingLocationFeatures { [XmlElement("FeatureLink")] public ObjectLink[] FeatureLink; }
    public class FishingLocationTournaments { [XmlElement("TournamentLink")] public ObjectLink[] TournamentLink; }

    /// <summary>
    /// The region a location lies in (the region itself is FishingLocationRegion1).
    /// </summary>
    public class FishingLocationRegion
    {
        public ObjectLink RegionLink;
    }

    public class FishingLocationRegion1
    {
        [XmlAttribute] public string id;
        public string Name;
        public Asset MapImage;
        public Coordinates Location;
    }

    public class FishingLocationFeature
    {
        [XmlAttribute] public string id;
        public string Title;
        public string Description;
        public Asset Image;
        public FishingLocationFeatureSupportItems SupportItems;
    }

    public class FishingLocationFeatureSupportItems { [XmlElement("SupportItemLink")] public ObjectLink[] SupportItemLink; }

    public class LootCollectionMultipliers
    {
        [XmlElement("LootCollectionMultiplier")] public LootCollectionMultiplier[] LootCollectionMultiplier;
    }

    public class LootCollectionMultiplier
    {
        /// <summary>
        /// The link and the multiplier are separate child elements, so each
        /// LootCollectionMultiplier element holds both.
        /// </summary>
        public ObjectLink LootCollectionLink;
        public float Multiplier;
    }
}
