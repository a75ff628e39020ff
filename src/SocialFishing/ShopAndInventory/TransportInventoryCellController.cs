/*
 * Inventory cell controller for transport items; it only builds a TransportDataProvider from the
 * item's catalog type and keeps base behavior.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class TransportInventoryCellController : BaseInventoryItemCellController<UPTransport>
	{
		public TransportInventoryCellController (UPTransport item, MessagesGUIContainer messages) : 
			base(item, new TransportDataProvider(item.BaseItemType as Transport), messages)
		{
		}
	}
}
