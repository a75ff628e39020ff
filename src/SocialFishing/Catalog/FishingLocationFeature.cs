/*
 * Wraps one XML location feature, checks its image path, and in SetCrossReferences resolves its
 * support item links through the shared inventory manager; Supports stays null until then.
 */
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocationFeature {
		public FishingLocationFeature(XMLModel.FishingLocationFeature xmlModel) {
			XmlModel = xmlModel;
			Debug.Assert(
				XmlModel.Image.Path == null || !XmlModel.Image.Path.Contains("\\"),
				"Invalid image url");
		}

		public XMLModel.FishingLocationFeature XmlModel { get; private set; }
		public Support[] Supports { get; private set; }

		public void SetCrossReferences() {
			// No SupportItems element or no links yields an empty array.
			Supports = XmlModel.SupportItems == null || XmlModel.SupportItems.SupportItemLink == null
				? new Support[0]
				: System.Array.ConvertAll(
					XmlModel.SupportItems.SupportItemLink,
					item => CatalogManager.Shared.InventoryManager.GetSupport(item.id));
		}

		public override string ToString() {
			var str = XmlModel.id + "/" + XmlModel.Image;
			// Appends one "/support" segment per support, so two supports give id/image/s1/s2.
			System.Array.ForEach(Supports, support => str = str + "/" + support);
			return str;
		}
	}
}
