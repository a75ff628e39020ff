/*
 * Wraps one XML species collection and, once SetCrossReferences runs, resolves its species links
 * into FishSpecies objects through the shared species manager. Until then FishSpecies is null, so
 * ToString would fail.
 */
using SocialFishing.Catalog.XMLModel;
using System.Linq;

namespace SocialFishing.Catalog {
	public class FishSpeciesCollection {
		public FishSpeciesCollection(XMLModel.FishSpeciesCollection xmlModel) {
			XmlModel = xmlModel;
		}

		public XMLModel.FishSpeciesCollection XmlModel { get; private set; }

		public FishSpecies[] FishSpecies { get; private set; }

		/// <summary>
		/// Keeps the link order and any repeated ids; an unknown id fails in the species manager
		/// lookup.
		/// </summary>
		public void SetCrossReferences() {
			FishSpecies =
				System.Array.ConvertAll(
					XmlModel.FishSpeciesList.FishSpeciesLink,
					item => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(item.id));
		}

		public override string ToString() {
			string str = XmlModel.id + "\n\tAttractionLevel: " +XmlModel.AttractionLevel + "\n\t\tFishSpecies:";
			return FishSpecies.Aggregate(str, (current, item) => current + ("\n\t\t\t" + item.XmlModel.id));
		}
	}
}
