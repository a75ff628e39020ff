/*
 * Builds every location feature from the XML catalog at construction, keyed by id, and serves
 * lookups by id or as a whole. SetCrossReferences resolves each feature's support items, so it
 * must run after the inventory manager is reachable through CatalogManager.Shared.
 */
using System.Collections.Generic;
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocationFeaturesManager {
		private readonly Dictionary<string, FishingLocationFeature> m_featuresMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public FishingLocationFeaturesManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			// Duplicate feature ids make ToDictionary throw.
			m_featuresMap =
				System.Array.ConvertAll(
					m_catalog.FishingLocationFeaturesCatalog.FishingLocationFeature,
					item => new FishingLocationFeature(item)).CreateList().ToDictionary(item => item.XmlModel.id);
		}

		public void SetCrossReferences() {
			System.Array.ForEach(GetFishingLocationFeatures(), feature => feature.SetCrossReferences());
		}

		public FishingLocationFeature GetFishingLocationFeature(string id) {
			Debug.Assert(m_featuresMap.ContainsKey(id),
				"Collection of [FishingLocationFeature] must contain requested object with ID: '" + id + "'");
			return m_featuresMap[id];
		}

		/// <summary>
		/// Returns a fresh array on each call, in dictionary order.
		/// </summary>
		public FishingLocationFeature[] GetFishingLocationFeatures() {
			return m_featuresMap.Values.ToArray();
		}
	}
}
