/*
 * Cell controller for fish food: Use hands the item to UseChumInCurrentLocation, and the Use
 * button is enabled only while the profile reports being in a location.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class FishFoodInventoryCellController : BaseInventoryItemCellController<UPFishFood>
	{
		public FishFoodInventoryCellController (UPFishFood item, MessagesGUIContainer messages) : 
			base(item, new FishFoodDataProvider(item.BaseItemType as FishFood), messages)
		{
		}

		protected override void Use()
		{
			UserProfileManager.GetInstance().UseChumInCurrentLocation(m_data);
		}
		
		protected override bool CanUse()
		{
			return UserProfileManager.GetInstance().IsInLocation();
		}
	}
}
