/*
 * Cell controller for a large stock of fish, with the item as both data and data provider. Its
 * sell actions skip confirmation and go straight to the inventory, and Use is forwarded to
 * subscribers.
 */
using System;
using IxleNor;
using SocialFishing.Common;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class FishStockInventoryCellController : CustomInventoryItemCellController<FishStockInventoryItem>
	{
		public event Action<UPLargeStockOfFishes> UseFishStockClicked;
		
		public FishStockInventoryCellController(FishStockInventoryItem item) : base(item, item)
		{
		}
		
	    /// <summary>
	    /// Sells one fish from the stock and plays the sell sound.
	    /// </summary>
	    protected override void Sell() 
		{
			UserProfileManager.GetInstance().Inventory.SellItem(m_data.FishStock, 1);
			GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonSell);
	    }	
		
	    /// <summary>
	    /// Passes the stock's current Count, so the whole stock is sold in one call.
	    /// </summary>
	    protected override void SellAll() 
		{
			UPLargeStockOfFishes ufs = m_data.FishStock;
			UserProfileManager.GetInstance().Inventory.SellItem(ufs, ufs.Count);
			GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonSell);
	    }
		
		/// <summary>
		/// Does nothing itself; UseFishStockClicked subscribers receive the stock, and with none
		/// nothing happens.
		/// </summary>
		protected override void Use() 
		{
			if (UseFishStockClicked != null) {
				UseFishStockClicked (m_data.FishStock);
			}
	    }
	}
}
