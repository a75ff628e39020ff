/*
 * Builds one FishingLocation per XML entry at construction, keyed by id, then resolves all their
 * links in SetCrossReferences. That pass depends on the species, feature, tournament and region
 * managers reachable through CatalogManager.Shared.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocationsManager {
		private readonly Dictionary<string, FishingLocation> m_fishingLocationsMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public FishingLocationsManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			// Location ids must be unique, or ToDictionary throws.
			m_fishingLocationsMap =
				System.Array.ConvertAll(
					m_catalog.FishingLocationsCatalog.FishingLocation,
					location => new FishingLocation(location)).CreateList().ToDictionary(location => location.XmlModel.id);
		}

		public void SetCrossReferences() {
			foreach (FishingLocation fishingLocation in GetAllFishingLocations()) {
				fishingLocation.SetCrossReferences();
			}
		}

		public FishingLocation GetFishingLocation(string fishingLocationID) {
			Debug.Assert(m_fishingLocationsMap.ContainsKey(fishingLocationID),
				"Collection of [FishingLocation] must contain requested object with ID: '" + fishingLocationID + "'");
			return m_fishingLocationsMap[fishingLocationID];
		}

		/// <summary>
		/// Returns a fresh array; locations made by CreateCustomLocation are not in the map and
		/// never appear here.
		/// </summary>
		public FishingLocation[] GetAllFishingLocations() {
			return m_fishingLocationsMap.Values.ToArray();
		}
	}
}
