/*
 * Catalog lake built in two phases. The constructor keeps the XML and builds the buying cost at
 * once. SetCrossReferences later resolves the unlock conditions, the fishing location, the species
 * entries and the collection entries, once the other catalog managers hold their data. Map slot
 * handling lives in BaseMap, which receives the building and plant slots.
 */
using System;
using System.Linq;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// A lake of the player's site. Links resolve in SetCrossReferences; until then the species,
    /// collections, location and unlock variants are null.
    /// </summary>
    public class Lake : BaseMap
    {
        public Lake(XMLModel.PlayerSiteLake xmlModel)
            : base(xmlModel.BuildingSlots, xmlModel.PlantSlots)
        {
            XmlModel = xmlModel;
            Cost = new InventoryItemCost(XmlModel.BuyingCost.Cost);
        }

        public XMLModel.PlayerSiteLake XmlModel { get; private set; }
        public InventoryItemCost Cost { get; private set; }
        public UnlockConditionVariants UnlockConditionVariants { get; private set; }
        public FishingLocation FishingLocation { get; private set; }
        public FishSpeciesEntry[] FishSpecies { get; private set; }
        public FishCollectionEntry[] FishCollections { get; private set; }

        /// <summary>
        /// Needs species, collections and locations loaded and linked.
        /// </summary>
        public override void SetCrossReferences()
        {
            // The base links are resolved first, before this lake's own links.
            base.SetCrossReferences();
            UnlockConditionVariants = new UnlockConditionVariants(XmlModel.UnlockConditions.UnlockCondition);
            FishingLocation = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(XmlModel.FishingLocationLink.id);

            // Absent lists give empty arrays.
            FishSpecies = XmlModel.FishSpecies == null || XmlModel.FishSpecies.FishSpeciesEntry == null
                ? new FishSpeciesEntry[0]
                : Array.ConvertAll(XmlModel.FishSpecies.FishSpeciesEntry, item => new FishSpeciesEntry(item));

            // This runs after FishSpecies is set because every collection entry receives this
            // lake's species array.
            FishCollections = XmlModel.FishCollections == null || XmlModel.FishCollections.FishSpeciesCollectionLink == null
                ? new FishCollectionEntry[0]
                : Array.ConvertAll(XmlModel.FishCollections.FishSpeciesCollectionLink,
                    item => new FishCollectionEntry(CatalogManager.Shared.FishSpeciesCollectionManager.GetFishSpeciesCollection(item.id), FishSpecies));
        }

        public override string ToString()
        {
            // This needs SetCrossReferences to have run, because Aggregate cannot work on a
            // FishSpecies that is still null.
            var summary = XmlModel.id + "/" + XmlModel.Name + "\n\tCost: " + Cost + "\n\tUnlockConditionsVariants: " + UnlockConditionVariants;
            summary = FishSpecies.Aggregate(summary + "\n\tFishSpecies:", (current, item) => current + "\n\t\t" + item);
            return summary + "\n" + base.ToString();
        }
    }
}
