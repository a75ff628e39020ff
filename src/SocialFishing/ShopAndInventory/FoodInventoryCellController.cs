/*
 * Cell controller for food that adds Use, which consumes the item through the inventory.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class FoodInventoryCellController : BaseInventoryItemCellController<UPFood>
	{
		public FoodInventoryCellController (UPFood item, MessagesGUIContainer messages) : 
			base(item, new FoodDataProvider(item.BaseItemType as Food), messages)
		{
		}

	    protected override void Use() 
		{
            UserProfileManager.GetInstance().Inventory.UseItem(m_data);
	    }
		
		/// <summary>
		/// Food with no positive EnergyBonus is always usable; e.g. a bonus of 5 disables Use while
		/// energy is already at max.
		/// </summary>
		protected override bool CanUse()
		{
			Food food = m_data.BaseItemType as Food;
			return food.XmlModel.EnergyBonus <= 0 || 
				!UserProfileManager.GetInstance().Resource.IsEnergyAtMax();
		}		
	}
}
