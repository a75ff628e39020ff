/*
 * Inventory cell controller for clothes; it only builds a ClothesDataProvider from the item's
 * catalog type and keeps base behavior.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class ClothesInventoryCellController : BaseInventoryItemCellController<UPCloth>
	{
		public ClothesInventoryCellController (UPCloth item, MessagesGUIContainer messages) : 
			base(item, new ClothesDataProvider(item.BaseItemType as Cloth), messages)
		{
		}
	}
}
