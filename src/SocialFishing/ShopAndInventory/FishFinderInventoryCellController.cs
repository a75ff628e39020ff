/*
 * Fish finder cell controller that allows unequipping, so an equipped fish finder shows an Unequip
 * button instead of the base's disabled Equip.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class FishFinderInventoryCellController : BaseInventoryItemCellController<UPFishFinder>
	{
		public FishFinderInventoryCellController (UPFishFinder item, MessagesGUIContainer messages) : 
			base(item, new FishFinderDataProvider(item.BaseItemType as FishFinder), messages)
		{
		}

		protected override bool IsUnequipAllowed ()
		{
			return true;
		}
	}
}
