/*
 * Describes the player's own site for XmlSerializer. The field and each lake share the
 * BuildingSlots and PlantSlots layout types. A lake adds its price, unlock terms, starting fish
 * stock and optional display overrides.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    /// <summary>
    /// The player's own site: the field and the lakes the player may own.
    /// </summary>
    [Serializable]
    public class PlayerSite
    {
        public PlayerSiteField Field;
        /// <summary>
        /// Lake elements are direct children of PlayerSite, one array entry per element in document
        /// order.
        /// </summary>
        [XmlElement("Lake")] public PlayerSiteLake[] Lake;
    }

    public class PlayerSiteField
    {
        public BuildingSlots BuildingSlots;
        public PlantSlots PlantSlots;
    }

    public class PlayerSiteLake
    {
        [XmlAttribute] public string id;
        public string Name;
        public int MaximumFishSpeciesNumber;
        /// <summary>
        /// Price nests a Cost, so the lake's coins and money come from BuyingCost.Cost.
        /// </summary>
        public Price BuyingCost;
        public UnlockConditions UnlockConditions;
        public ObjectLink FishingLocationLink;
        public PlayerSiteLakeFishCollections FishCollections;
        public PlayerSiteLakeFishSpecies FishSpecies;
        /// <summary>
        /// This override and the camera override stay null when their elements are absent, so a
        /// lake can leave out either one.
        /// </summary>
        public PlayerSiteLakeWaterColorOverride WaterColorOverride;
        public PlayerSiteLakeCameraPositionOverride CameraPositionOverride;
        public BuildingSlots BuildingSlots;
        public PlantSlots PlantSlots;
    }

    public class PlayerSiteLakeFishCollections
    {
        [XmlElement("FishSpeciesCollectionLink")] public ObjectLink[] FishSpeciesCollectionLink;
    }

    public class PlayerSiteLakeFishSpecies
    {
        [XmlElement("FishSpeciesEntry")] public PlayerSiteLakeFishSpeciesEntry[] FishSpeciesEntry;
    }

    public class PlayerSiteLakeFishSpeciesEntry
    {
        public ObjectLink FishSpeciesLink;
        public bool Restricted;
        /// <summary>
        /// An absent StartAmount reads as none, the 0 member of FishSpeciesAmount.
        /// </summary>
        public FishSpeciesAmount StartAmount;
    }

    public class PlayerSiteLakeWaterColorOverride
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;
    }

    public class PlayerSiteLakeCameraPositionOverride
    {
        public float X;
        public float Y;
        public float Z;
    }
}
