/*
 * Wraps sponsor XML records and indexes them by XML id in SponsorsManager. The manager builds its
 * dictionary once from the catalog's Sponsor array. Its SetCrossReferences walks every sponsor,
 * but a sponsor has no links to resolve, so that pass changes nothing. Both text forms print the
 * id, the name and the required reputation.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>
    /// Represents API to access <see cref="XMLModel.Sponsor"/> model
    /// </summary>
    public class Sponsor
    {
        public Sponsor(XMLModel.Sponsor xmlModel)
        {
            this.XmlModel = xmlModel;
            // Picture and PanelPicture must both be non-null because their Path is read directly.
            // A null Path is accepted, but a backslash in either path is reported as an invalid
            // image url.
            Debug.Assert(this.XmlModel.Picture.Path == null || !this.XmlModel.Picture.Path.Contains("\\"), "Invalid image url");
            Debug.Assert(this.XmlModel.PanelPicture.Path == null || !this.XmlModel.PanelPicture.Path.Contains("\\"), "Invalid image url");
        }

        public XMLModel.Sponsor XmlModel { get; private set; }

        #region Helpers

        #endregion

        #region Initializarion


        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // No links inside
        }
        #endregion


        #region Override

        public override string ToString()
        {
            return this.XmlModel.id + "\n\tName: " + this.XmlModel.Name + "\n\tReputationNeeded: " + this.XmlModel.ReputationNeeded;
        }

        /// <summary>
        /// Produces exactly the same text as ToString.
        /// </summary>
        public string ToShortString()
        {
            return this.XmlModel.id + "\n\tName: " + this.XmlModel.Name + "\n\tReputationNeeded: " + this.XmlModel.ReputationNeeded;
        }

        #endregion
    }

    /// <summary>Имитация класса Sponsors</summary>
    public class SponsorsManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, Sponsor> m_sponsorsMap;

        #endregion

        #region Initializarion

        public SponsorsManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // A repeated sponsor id makes ToDictionary throw ArgumentException during
            // construction.
            this.m_sponsorsMap = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.SponsorsCatalog.Sponsor, sponsor => new Sponsor(sponsor))).ToDictionary(sponsor => sponsor.XmlModel.id);
        }

        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            foreach (Sponsor sponsor in this.GetAllSponsor())
            {
                sponsor.SetCrossReferences();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the sponsor by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public Sponsor GetSponsor(string id)
        {
            Debug.Assert(this.m_sponsorsMap.ContainsKey(id), "Collection of [Sponsor] must contain requested object with ID: '" + id + "'");
            // An id missing from the map throws KeyNotFoundException here once past the assert.
            return this.m_sponsorsMap[id];
        }

        public Sponsor[] GetAllSponsor()
        {
            // Copies the map's values into a new array on every call, in dictionary enumeration
            // order rather than any order set by id.
            return this.m_sponsorsMap.Values.ToArray();
        }
        #endregion
    }
}
