/*
 * Turns special-offer XML records into SpecialOffer objects whose packs point at resolved
 * buildings, fish species and inventory items. Loading happens in two phases:
 * SpecialOfferManager's constructor wraps the offers and indexes them by id, and only a later
 * SetCrossReferences call resolves each pack's links through the building, fish-species and
 * inventory managers on CatalogManager.Shared. Until that second phase the three pack arrays stay
 * null.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>
    /// Represents API to access <see cref="XMLModel.SpecialOffer"/> model
    /// </summary>
    public class SpecialOffer
    {
        public SpecialOffer(XMLModel.SpecialOffer xmlModel)
        {
            this.XmlModel = xmlModel;
        }

        public XMLModel.SpecialOffer XmlModel { get; private set; }

        #region Properties

        public Building[] Buildings { get; private set; }

        public FishSpecies[] FishSpecies { get; private set; }

        public BaseInventoryItem[] Inventories { get; private set; }
        #endregion


        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // Array.ConvertAll throws ArgumentNullException on a null array, so each pack needs
            // its Buildings, FishSpeciesList and Inventories link lists present, even if empty.
            // Each id is looked up in a manager that must already be built on
            // CatalogManager.Shared.
            this.Buildings = Array.ConvertAll(this.XmlModel.Pack.Buildings.BuildingLink, item => CatalogManager.Shared.BuildingManager.GetBuilding(item.id));
            this.FishSpecies = Array.ConvertAll(this.XmlModel.Pack.FishSpeciesList.FishSpeciesLink, item => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(item.id));
            this.Inventories = Array.ConvertAll(this.XmlModel.Pack.Inventories.InventoryLink, item => CatalogManager.Shared.InventoryManager.GetItem(item.id));
        }

        #region Override

        public override string ToString()
        {
            // Before SetCrossReferences has run, the Aggregate calls below throw
            // ArgumentNullException because the pack arrays are still null.
            string result = this.XmlModel.id + "\n\tDiscount: " + this.XmlModel.Discount + "\n\tDuration: " + this.XmlModel.Duration + "\n\tPack:";
            result += "\n\t\tBuildings:";
            // Buildings and fish species are listed by XML id, while inventories below use
            // each item's own ToString.
            result = this.Buildings.Aggregate(result, (current, item) => current + ("\n\t\t\t" + item.XmlModel.id));
            result += "\n\t\tFishSpecies:";
            result = this.FishSpecies.Aggregate(result, (current, item) => current + ("\n\t\t\t" + item.XmlModel.id));
            result += "\n\t\tInventories:";
            result = this.Inventories.Aggregate(result, (current, item) => current + ("\n\t\t\t" + item));
            return result;
        }

        #endregion
    }

    /// <summary>Имитация класса SpecialOffer</summary>
    public class SpecialOfferManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, SpecialOffer> m_offersMap;

        #endregion

        #region Initializarion

        public SpecialOfferManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // Duplicate offer ids make ToDictionary throw ArgumentException while the manager is
            // built.
            this.m_offersMap = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.SpecialOffersCatalog.SpecialOffer, item => new SpecialOffer(item))).ToDictionary(item => item.XmlModel.id);
        }

        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // Must run after the building, fish-species and inventory managers are available,
            // since each offer resolves its links against them.
            foreach (SpecialOffer specialOffer in this.GetAllSpecialOffers())
            {
                specialOffer.SetCrossReferences();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the special offer by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public SpecialOffer GetSpecialOffer(string id)
        {
            Debug.Assert(this.m_offersMap.ContainsKey(id), "Collection of [SpecialOffer] must contain requested object with ID: '" + id + "'");
            // Past the assert, an unknown id throws KeyNotFoundException from the indexer.
            return this.m_offersMap[id];
        }

        public SpecialOffer[] GetAllSpecialOffers()
        {
            return this.m_offersMap.Values.ToArray();
        }
        #endregion
    }
}
