/*
 * Inventory cell controller for rods; it only builds a RodDataProvider from the item's catalog
 * type, with base behavior.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class RodInventoryCellController : BaseInventoryItemCellController<UPRod>
	{
		public RodInventoryCellController (UPRod item, MessagesGUIContainer messages) : 
			base(item, new RodDataProvider(item.BaseItemType as Rod), messages)
		{
		}
	}
}
