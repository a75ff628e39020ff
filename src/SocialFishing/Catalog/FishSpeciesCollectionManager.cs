/*
 * Builds one FishSpeciesCollection per XML entry at construction, keyed by id, and later resolves
 * every collection's species links. Construction only reads XML, so it can run before other
 * managers exist; SetCrossReferences needs CatalogManager.Shared to already provide the species
 * manager.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishSpeciesCollectionManager {
		private readonly Dictionary<string, FishSpeciesCollection> m_fishCollectionsMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public FishSpeciesCollectionManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			// ToDictionary throws on a repeated collection id, so ids must be unique in the
			// catalog.
			m_fishCollectionsMap =
				System.Array.ConvertAll(
					m_catalog.FishSpeciesCollectionsCatalog.FishSpeciesCollection,
					collection =>
						new FishSpeciesCollection(collection)).CreateList().ToDictionary(collection => collection.XmlModel.id);
		}

		public void SetCrossReferences() {
			foreach (var fishSpeciesCollection in GetAllFishSpeciesCollections()) {
				fishSpeciesCollection.SetCrossReferences();
			}
		}

		/// <summary>
		/// A missing id trips the assert; the indexer below then throws KeyNotFoundException.
		/// </summary>
		public FishSpeciesCollection GetFishSpeciesCollection(string id) {
			Debug.Assert(m_fishCollectionsMap.ContainsKey(id),
				"Collection of [FishSpeciesCollection] must contain requested object with ID: '" + id + "'");
			return m_fishCollectionsMap[id];
		}

		public FishSpeciesCollection[] GetAllFishSpeciesCollections() {
			return m_fishCollectionsMap.Values.ToArray();
		}
	}
}
