/*
 * Indexes the catalog's sex entries by XML id. The constructor wraps every SexesCatalog.Sex record
 * in a SexValue once; GetSex and GetAllSexes then read only that dictionary.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>Имитация класса Sexes</summary>
    public class SexesManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, SexValue> m_sexesMap;

        #endregion

        #region Initializarion
        public SexesManager(Catalog catalog)
        {
            m_catalog = catalog;

            // A repeated id in SexesCatalog makes ToDictionary throw ArgumentException during
            // construction.
            m_sexesMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.SexesCatalog.Sex, item => new SexValue(item))).ToDictionary(item => item.XmlModel.id);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the sex by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public SexValue GetSex(string id)
        {
            Debug.Assert(this.m_sexesMap.ContainsKey(id), "Collection of [SexValue] must contain requested object with ID: '" + id + "'");
            // Past the assert, an unknown id makes the dictionary indexer throw
            // KeyNotFoundException.
            return this.m_sexesMap[id];
        }

        public SexValue[] GetAllSexes()
        {
            return this.m_sexesMap.Values.ToArray();
        }
        #endregion
    }
}
