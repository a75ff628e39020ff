/*
 * Wraps one XML gift and, in SetCrossReferences, builds its unlock condition variants and resolves
 * its item links through the shared inventory manager. Items and UnlockConditionVariants stay null
 * until that call, so ToString needs it first.
 */
using iGUI;
using System.Linq;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog {
	public class Gift {
		public Gift(XMLModel.Gift xmlModel) {
			XmlModel = xmlModel;
		}

		public XMLModel.Gift XmlModel { get; private set; }
		public UnlockConditionVariants UnlockConditionVariants { get; private set; }
		public BaseInventoryItem[] Items { get; private set; }

		public void SetCrossReferences() {
			UnlockConditionVariants = new UnlockConditionVariants(XmlModel.UnlockConditions.UnlockCondition);

			// Only the link list may be missing; the Items element and UnlockConditions above must
			// be present, or a null dereference occurs.
			Items = XmlModel.Items.ItemLink == null
				? new BaseInventoryItem[0]
				: System.Array.ConvertAll(
					XmlModel.Items.ItemLink,
					item => CatalogManager.Shared.InventoryManager.GetItem(item.id));
		}

		public override string ToString() {
			string str = XmlModel.id + "/" + XmlModel.Title +
						"\n\tCoins: " + XmlModel.Coins +
						"\n\tUnlockConditionVariants: " + UnlockConditionVariants +
						"\n\tItems: ";
			return Items.Aggregate(str, (current, item) => current + ("\n\t\t" + item));
		}
	}
}
