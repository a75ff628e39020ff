/*
 * Inventory cell controller for lures; it only builds a LureDataProvider from the item's catalog
 * type and keeps base behavior.
 */
using SocialFishing.Common;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class LureInventoryCellController : BaseInventoryItemCellController<UPLure>
	{
		public LureInventoryCellController (UPLure item, MessagesGUIContainer messages) : 
			base(item, new LureDataProvider(item.BaseItemType as Lure), messages)
		{
		}
	}
}
