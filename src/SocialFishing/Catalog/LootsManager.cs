/*
 * Loads every loot entry from the catalog into a map keyed by XML id and serves lookups by id;
 * loot collections resolve their loot links through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class LootsManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, Loot> m_lootsMap;

        public LootsManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;

            m_lootsMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.LootsCatalog.Loot, item => new Loot(item)))
                .ToDictionary(item => item.XmlModel.id);
        }

        /// <summary>
        /// Loot holds no references to other catalog objects, so this pass has nothing to resolve.
        /// </summary>
        public void SetCrossReferences()
        {
        }

        public Loot GetLoot(string lootID)
        {
            var systemName = "Loot";
            // An unknown id fails the assertion, then the indexer throws KeyNotFoundException.
            Debug.Assert(m_lootsMap.ContainsKey(lootID), "Collection of [" + systemName + "] must contain requested object with ID: '" + lootID + "'");
            return m_lootsMap[lootID];
        }

        public Loot[] GetAllLoots()
        {
            return m_lootsMap.Values.ToArray();
        }
    }
}
