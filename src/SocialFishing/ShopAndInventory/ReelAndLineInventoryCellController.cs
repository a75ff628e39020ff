/*
 * Inventory cell controller for reel-and-line items; it only builds a ReelAndLineDataProvider from
 * the catalog type and keeps every base behavior.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class ReelAndLineInventoryCellController : BaseInventoryItemCellController<UPReelAndLine>
	{
		public ReelAndLineInventoryCellController (UPReelAndLine item, MessagesGUIContainer messages) : 
			base(item, new ReelAndLineDataProvider(item.BaseItemType as ReelAndLine), messages)
		{
		}
	}
}
