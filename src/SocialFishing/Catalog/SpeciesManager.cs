/*
 * Builds every fish species from the XML catalog at construction, keyed by id, and resolves each
 * species' links in SetCrossReferences. Other catalog types look species up here by id while
 * building their own references, so this manager must exist before their cross-reference passes
 * run.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class SpeciesManager {
		private readonly Dictionary<string, FishSpecies> m_fishMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public SpeciesManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			m_fishMap = System.Array.ConvertAll(m_catalog.FishSpeciesCatalog.FishSpecies,
				fishSpecies => new FishSpecies(fishSpecies)).CreateList().ToDictionary(fish => fish.XmlModel.id);
		}

		public void SetCrossReferences() {
			foreach (FishSpecies fishSpecies in GetAllFishSpecies()) {
				fishSpecies.SetCrossReferences();
			}
		}

		/// <summary>
		/// A missing id fails the assert, and the indexer then throws KeyNotFoundException.
		/// </summary>
		public FishSpecies GetFishSpecies(string fishSpeciesID) {
			Debug.Assert(m_fishMap.ContainsKey(fishSpeciesID),
				"Collection of [FishSpecies] must contain requested object with ID: '" + fishSpeciesID + "'");
			return m_fishMap[fishSpeciesID];
		}

		public FishSpecies[] GetAllFishSpecies() {
			return m_fishMap.Values.ToArray();
		}
	}
}
