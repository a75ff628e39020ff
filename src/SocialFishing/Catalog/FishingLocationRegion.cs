/*
 * Wraps one XML region, converts its location to a Position at construction and rejects map image
 * paths with backslashes; it holds no links to other catalog entries.
 */
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocationRegion {
		public FishingLocationRegion(XMLModel.FishingLocationRegion1 xmlModel) {
			XmlModel = xmlModel;
			Location = new Position(XmlModel.Location);

			Debug.Assert (
				XmlModel.MapImage.Path == null || !XmlModel.MapImage.Path.Contains ("\\"),
				"Invalid image url");
		}

		public XMLModel.FishingLocationRegion1 XmlModel {
			get;
			private set;
		}

		public Position Location {
			get;
			private set;
		}

		public override string ToString() {
			return XmlModel.id + "/" + XmlModel.Name + "/" + Location;
		}
	}
}
