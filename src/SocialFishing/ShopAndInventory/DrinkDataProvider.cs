/*
 * Adapts a Drink catalog entry to an item cell and describes it by its stamina bonus. The other
 * answers read the XmlModel directly or return fixed empty values.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ShopAndInventory
{
	public class DrinkDataProvider : IItemCellDataProvider
	{
		private Drink m_drink;
		
		public DrinkDataProvider(Drink drink)
		{
			m_drink = drink;
		}

		public string GetName()
		{
			return m_drink.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// A bonus of zero or more uses the plain drink text with the value as is. A negative
			// bonus switches to the unlimited text and passes its magnitude, so -30 is shown as
			// 30.
			if (m_drink.XmlModel.StaminaBonus >= 0)
			{
				result.Add(new ItemParameterGUI(Localization.Translate(
					"IDS_ITEM_DESC_DRINK", m_drink.XmlModel.StaminaBonus), Currency.Stamina));
			}
			else
			{
				result.Add(new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_DRINK_UNLIM", -m_drink.XmlModel.StaminaBonus), Currency.Stamina));
			}
			// Either way, exactly one entry is returned, tagged with Stamina.
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_drink.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_drink.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_drink.XmlModel.Image;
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
	} // class DrinkDataProvider
}
