/*
 * Inventory cell controller for bait items; it only builds a BaitsDataProvider from the item's
 * catalog type and leaves all behavior to the base.
 */
using SocialFishing.Common;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class BaitsInventoryCellController : BaseInventoryItemCellController<UPBaits>
	{
		public BaitsInventoryCellController (UPBaits item, MessagesGUIContainer messages) : 
			base(item, new BaitsDataProvider(item.BaseItemType as Baits, false), messages)
		{
		}
	}
}
