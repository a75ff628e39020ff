/*
 * Adapts a Cloth catalog entry to an item cell. Title, cost, unlock conditions and image come from
 * its XmlModel, and the only parameter is its maximum stamina bonus. No details list or prepared
 * texture is given, and the caviar and broken markers stay off.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class ClothesDataProvider : IItemCellDataProvider
	{
		private Cloth m_clothes;
		
		public ClothesDataProvider(Cloth clothes)
		{
			m_clothes = clothes;
		}

		public string GetName()
		{
			return m_clothes.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// The bonus fills the translated clothes text, and the entry is tagged with the
			// Stamina currency.
			result.Add(new ItemParameterGUI(Localization.Translate(
				"IDS_ITEM_DESC_CLOTHES", m_clothes.XmlModel.MaximumStaminaBonus), Currency.Stamina));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_clothes.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_clothes.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_clothes.XmlModel.Image;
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
	} // class ClothesDataProvider
}
