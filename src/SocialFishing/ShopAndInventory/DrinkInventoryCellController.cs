/*
 * Cell controller for drinks that adds Use, which consumes the drink through the inventory.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class DrinkInventoryCellController : BaseInventoryItemCellController<UPDrink>
	{
		public DrinkInventoryCellController (UPDrink item, MessagesGUIContainer messages) : 
			base(item, new DrinkDataProvider(item.BaseItemType as Drink), messages)
		{
		}

	    protected override void Use() 
		{
            UserProfileManager.GetInstance().Inventory.UseItem(m_data);
	    }
			
		/// <summary>
		/// Drinks with no positive StaminaBonus are always usable; e.g. a bonus of 10 disables Use
		/// while stamina is already at max.
		/// </summary>
		protected override bool CanUse()
		{
			Drink drink = m_data.BaseItemType as Drink;
			return drink.XmlModel.StaminaBonus <= 0 || 
				!UserProfileManager.GetInstance().Resource.IsStaminaAtMax();
		}		
	}
}
