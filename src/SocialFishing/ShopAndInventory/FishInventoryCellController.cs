/*
 * Cell controller for a caught fish. The item acts as both the data and its own data provider.
 */
using System;
using IxleNor;
using SocialFishing.Common;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class FishInventoryCellController : CustomInventoryItemCellController<FishInventoryItem>
	{
		public event Action<UPFish> UseFishClicked;
		
		public FishInventoryCellController(FishInventoryItem item) : base(item, item)
		{
		}
		
	    /// <summary>
	    /// Sells the fish right away, with no confirmation alert, then plays the sell sound.
	    /// </summary>
	    protected override void Sell() 
		{
            UserProfileManager.GetInstance().Inventory.SellItem(m_data.Fish);
			GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonSell);
	    }		
		
		/// <summary>
		/// Use does not act itself; it passes the fish to UseFishClicked subscribers and does
		/// nothing if there are none.
		/// </summary>
		protected override void Use() 
		{
			if (UseFishClicked != null) {
				UseFishClicked (m_data.Fish);
			}
	    }
	}
}
