/*
 * Adapts a FishFood catalog entry to an item cell using only its title, cost, unlock conditions
 * and image. It gives no parameter or detail lines (both null, not empty arrays) and no prepared
 * texture, and the caviar and broken markers stay off.
 */
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class FishFoodDataProvider : IItemCellDataProvider
	{
		private FishFood m_fishFood;
		
		public FishFoodDataProvider(FishFood fishFood)
		{
			m_fishFood = fishFood;
		}

		public string GetName()
		{
			return m_fishFood.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			return null;
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			// The cost is read from the catalog price by the shared helper.
			ShopAndInventoryHelper.ExtractCost(m_fishFood.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_fishFood.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_fishFood.XmlModel.Image;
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
	} // class FishFoodDataProvider
}
