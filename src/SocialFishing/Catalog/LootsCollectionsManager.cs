/*
 * Loads every loot collection from the catalog into a map keyed by XML id, serves lookups, and
 * runs the collections' second linking pass. SetCrossReferences must come after the shared loots
 * manager exists, because each collection resolves its loot ids there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class LootsCollectionsManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, LootsCollection> m_lootsCollectionsMap;

        public LootsCollectionsManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;

            // A repeated id makes ToDictionary throw.
            m_lootsCollectionsMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.LootsCollectionsCatalog.LootsCollection, item => new LootsCollection(item)))
                .ToDictionary(item => item.XmlModel.id);
        }

        public void SetCrossReferences()
        {
            foreach (var lootsCollection in GetAllLootsCollections())
            {
                lootsCollection.SetCrossReferences();
            }
        }

        public LootsCollection GetLootsCollection(string id)
        {
            var systemName = "LootsCollection";
            // The assertion reports a missing id; past it, the dictionary indexer throws
            // KeyNotFoundException.
            Debug.Assert(m_lootsCollectionsMap.ContainsKey(id), "Collection of [" + systemName + "] must contain requested object with ID: '" + id + "'");
            return m_lootsCollectionsMap[id];
        }

        public LootsCollection[] GetAllLootsCollections()
        {
            return m_lootsCollectionsMap.Values.ToArray();
        }
    }
}
