/*
 * Wraps an XML cost and prints its coin and money amounts as coins/money.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog {
	public class InventoryItemCost {
		public InventoryItemCost(Cost xmlModel) {
			XmlModel = xmlModel;
		}

		public Cost XmlModel { get; private set; }

		public override string ToString() {
			return XmlModel.Coins + "/" + XmlModel.Money;
		}
	}
}
