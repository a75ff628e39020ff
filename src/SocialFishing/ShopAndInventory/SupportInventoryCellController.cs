/*
 * Inventory cell controller for support items; it only builds a SupportDataProvider from the
 * item's catalog type and keeps base behavior.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class SupportInventoryCellController : BaseInventoryItemCellController<UPSupport>
	{
		public SupportInventoryCellController (UPSupport item, MessagesGUIContainer messages) : 
			base(item, new SupportDataProvider(item.BaseItemType as Support), messages)
		{
		}
	}
}
