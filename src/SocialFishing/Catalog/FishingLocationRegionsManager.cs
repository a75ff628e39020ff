/*
 * Builds all regions from the XML catalog, keyed by id. Regions hold no links, so there is no
 * SetCrossReferences step, and lookups work as soon as the manager is constructed, which fishing
 * locations use during their own cross-reference pass.
 */
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocationRegionsManager {
		private readonly Dictionary<string, FishingLocationRegion> m_regionsMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public FishingLocationRegionsManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			m_regionsMap =
				System.Array.ConvertAll(
					m_catalog.FishingLocationRegionsCatalog.FishingLocationRegion,
					item => new FishingLocationRegion(item)).CreateList().ToDictionary(item => item.XmlModel.id);
		}

		/// <summary>
		/// An unknown id fails the assert, and the indexer then throws.
		/// </summary>
		public FishingLocationRegion GetFishingLocationRegion(string id) {
			Debug.Assert(m_regionsMap.ContainsKey(id),
				"Collection of [FishingLocationRegion] must contain requested object with ID: '" + id + "'");
			return m_regionsMap[id];
		}

		public FishingLocationRegion[] GetFishingLocationRegions() {
			return m_regionsMap.Values.ToArray();
		}
	}
}
