/*
 * Adapts one UPLoot record to the inventory cell interfaces. The count and the pack-size line come
 * from the loot's Count, and the title and image come from its catalog XML model. Every sell, use,
 * caviar and broken query answers no.
 */
using System;
using UnityEngine;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using iGUI;

namespace SocialFishing.ShopAndInventory
{
	public class LootInventoryItem : IItemCellDataProvider, ICustomInventoryItem {
		UPLoot m_loot;
		public LootInventoryItem (UPLoot loot){
			m_loot=loot;
		}
		
		public bool IsCountable ()
		{
			return true;
		}

		public int GetCount ()
		{
			return m_loot.Count;
		}
		
		public bool IsSellable ()
		{
			return false;
		}
		
		public void GetSellPrice (int count, out int amount, out Currency currency)
		{
			amount = 0;
			currency = Currency.Experience;
		}
		
		public bool IsUsable ()
		{
			return false;
		}
		
		public bool CanUse ()
		{
			return false;
		}

		public string GetName (){
			return m_loot.LootItem.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams (){
			// The only parameter line is the translated pack-size text, with the current Count
			// passed as its argument.
			return new ItemParameterGUI[]{new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_PACK_SIZE", GetCount() ))};
		}

		public ItemParameterGUI[] GetDetails ()
		{
			return null;
		}

		public void GetCost (out int amount, out Currency currency)
		{
			// Loot has no purchase cost, so asking a loot cell for its cost throws
			// NotSupportedException.
			throw new NotSupportedException ();
		}

		public UnlockConditionVariants GetUnlockConditions ()
		{
			return null;
		}

		public Asset GetImageAsset ()
		{
			return m_loot.LootItem.XmlModel.Image;
		}

		public Texture2D GetImageTexture ()
		{
			return null;			
		}

		public bool DisplayCaviar (){
			return false;
		}
		
		public bool DisplayBroken (){			
			return false;
		}
	}
}
