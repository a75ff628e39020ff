/*
 * Presents one caught fish from the player's profile as an inventory cell. Name, image and unlock
 * conditions come from its species, the parameter line is its formatted weight, and the caviar
 * marker follows its roe flag. The fish can be sold but is not counted or used, and its price is
 * asked of the profile inventory.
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
	public class FishInventoryItem : IItemCellDataProvider, ICustomInventoryItem
	{
		public UPFish Fish {
			get{
				return m_fish;
			}
		}
		
		private UPFish m_fish;
		
		public FishInventoryItem(UPFish fish)
		{
			m_fish = fish;
		}
		
		/// <summary>
		/// Each instance stands for a single fish, so the count is fixed at 1.
		/// </summary>
		public bool IsCountable()
		{
			return false;
		}
		
		public int GetCount()
		{
			return 1;
		}
		
		public bool IsSellable()
		{
			return true;
		}
		
		public void GetSellPrice(int count, out int amount, out Currency currency)
		{
			// count is ignored; the inventory prices this one fish.
			UserProfileManager.GetInstance().Inventory.GetSellPrice(m_fish, out amount, out currency);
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
			return m_fish.Species.XmlModel.Name;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			result.Add(new ItemParameterGUI(iGUISocialFishingHelper.FormatWeightString(m_fish.Weight)));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		/// <summary>
		/// A caught fish has no shop cost: this throws NotSupportedException, so callers must not
		/// ask for it.
		/// </summary>
		public void GetCost(out int amount, out Currency currency)
		{
			throw new NotSupportedException();
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_fish.Species.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_fish.Species.XmlModel.Image;
		}

		public Texture2D GetImageTexture()
		{
			return null;
		}

		public bool DisplayCaviar()
		{
			return m_fish.Roe;
		}
		
		public bool DisplayBroken()
		{
			return false;
		}
	} // class FishInventoryItem
}
