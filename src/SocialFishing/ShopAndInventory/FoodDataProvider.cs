/*
 * Adapts a Food catalog entry to an item cell and describes it by its energy bonus. The other
 * answers read the XmlModel or return fixed empty values.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ShopAndInventory
{
	public class FoodDataProvider : IItemCellDataProvider
	{
		private Food m_food;
		
		public FoodDataProvider(Food food)
		{
			m_food = food;
		}

		public string GetName()
		{
			return m_food.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// Follows the drink rule for energy. A bonus of zero or more uses the plain food text
			// with the value; a negative bonus uses the unlimited text with its magnitude, so -50
			// appears as 50. The entry is tagged with the Energy currency.
			if (m_food.XmlModel.EnergyBonus >= 0)
			{
				result.Add(new ItemParameterGUI(Localization.Translate(
					"IDS_ITEM_DESC_FOOD", m_food.XmlModel.EnergyBonus), Currency.Energy));
			}
			else
			{
				result.Add(new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_FOOD_UNLIM", -m_food.XmlModel.EnergyBonus), Currency.Energy));
			}
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_food.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_food.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_food.XmlModel.Image;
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
	} // class FoodDataProvider
}
