/*
 * Maps resolved fish species to float multipliers. The map is either empty or filled from an XML
 * multiplier list whose species links are looked up at once through the shared species manager, so
 * the XML constructor must run only after that manager exists.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using IxleNor;
using System.Linq;

namespace SocialFishing.Catalog {
	public class FishSpeciesProbabilityWeights {
		public FishSpeciesProbabilityWeights() {
			Multipliers = new Dictionary<FishSpecies, float>();
		}

		public FishSpeciesProbabilityWeights(FishSpeciesMultipliers xmlModel) {
			Multipliers = new Dictionary<FishSpecies, float>();
			foreach (FishSpeciesMultiplier multiplier in xmlModel.FishSpeciesMultiplier) {
				// Add throws if the same species appears twice in the list.
				Multipliers.Add(CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(multiplier.FishSpeciesLink.id),
					multiplier.Multiplier);
			}
		}

		public Dictionary<FishSpecies, float> Multipliers { get; private set; }

		public override string ToString() {
			return Multipliers.Aggregate("FishSpeciesProbabilityWeights:\n",
				(current, multiplier) => current + ("\n\t" + multiplier.Key.XmlModel.id + "/" + multiplier.Value));
		}
	}
}
