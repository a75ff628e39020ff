/*
 * Presents a player's record for one fish species as an inventory cell, showing the species name
 * and image with the heaviest recorded weight as its parameter. It cannot be sold, used or
 * counted, reports no unlock conditions and refuses to give a cost.
 */
using System;
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ShopAndInventory
{
	public class FishRecordInventoryItem : IItemCellDataProvider, ICustomInventoryItem
	{
		public UPStatsFishSpecies FishStats {
			get{
				return m_fishStats;
			}
		}
		
		private UPStatsFishSpecies m_fishStats;
		
		public FishRecordInventoryItem(UPStatsFishSpecies fishStats)
		{
			m_fishStats = fishStats;
		}
		
		public bool IsCountable()
		{
			return false;
		}
		
		/// <summary>
		/// Unlike a caught fish, a record reports a count of 0.
		/// </summary>
		public int GetCount()
		{
			return 0;
		}
		
		public bool IsSellable()
		{
			return false;
		}
		
		/// <summary>
		/// The record cannot be sold, but both outputs are still set, to 0 Coins, because out
		/// parameters must be assigned.
		/// </summary>
		public void GetSellPrice(int count, out int amount, out Currency currency)
		{
			amount = 0;
			currency = Currency.Coins;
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
			return m_fishStats.Species.XmlModel.Name;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			result.Add(new ItemParameterGUI(iGUISocialFishingHelper.FormatWeightString(m_fishStats.MaxWeight)));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		/// <summary>
		/// Throws NotSupportedException, because a record has no purchase cost.
		/// </summary>
		public void GetCost(out int amount, out Currency currency)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns null here rather than the species' unlock conditions.
		/// </summary>
		public UnlockConditionVariants GetUnlockConditions()
		{
			return null;
		}

		public Asset GetImageAsset()
		{
			return m_fishStats.Species.XmlModel.Image;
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
	} // class FishRecordInventoryItem
}
