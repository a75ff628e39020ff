/*
 * Presents a large stock of fish owned by the player as a countable, sellable inventory cell. Its
 * count comes from the stock, and the sell price for a chosen count is asked of the profile
 * inventory. The name and image come from the stocked species.
 */
using System;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using UnityEngine;


namespace SocialFishing.ShopAndInventory
{
	public class FishStockInventoryItem : IItemCellDataProvider, ICustomInventoryItem
	{
		public UPLargeStockOfFishes FishStock {
			get{
				return m_fishStock;
			}
		}
		
		private UPLargeStockOfFishes m_fishStock;
		
		public FishStockInventoryItem(UPLargeStockOfFishes fishStock)
		{
			m_fishStock = fishStock;
		}
		
		public bool IsCountable()
		{
			return true;
		}
		
		public int GetCount()
		{
			return m_fishStock.Count;
		}

		public bool IsSellable()
		{
			return true;
		}
		
		public void GetSellPrice(int count, out int amount, out Currency currency)
		{
			// Unlike the single-fish item, count is passed on, so the price covers that many fish
			// from the stock.
			UserProfileManager.GetInstance().Inventory.GetSellPrice(m_fishStock, count, out amount, out currency);
		}
		
		public bool IsUsable()
		{
			return false;
		}
		
		public bool CanUse()
		{
			return false;
		}

		public string GetName()
		{
			// The species name fills the translated stock title.
			return Localization.Translate("IDS_ITEM_TITLE_FISH_STOCK", m_fishStock.Species.XmlModel.Name);
		}

		public ItemParameterGUI[] GetParams()
		{
			return null;
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		/// <summary>
		/// Owned stock has no purchase cost, so this throws NotSupportedException.
		/// </summary>
		public void GetCost(out int amount, out Currency currency)
		{
			throw new NotSupportedException();
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_fishStock.Species.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_fishStock.Species.XmlModel.Image;
		}

		public Texture2D GetImageTexture()
		{
			return null;
		}

		public bool DisplayCaviar()
		{
			return false;
		}
		
		public bool DisplayBroken()
		{
			return false;
		}
	} // class FishStockInventoryItem
}
