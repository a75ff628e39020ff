/*
 * Adapts a FishSpecies to a shop cell for buying fish stock. Name and image come from the species
 * model, and the cost comes from its buying price rather than a plain cost field.
 */
using iGUI;
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class FishStockDataProvider : IItemCellDataProvider
	{
		private FishSpecies m_fish;
		
		public FishStockDataProvider(FishSpecies fish)
		{
			m_fish = fish;
		}

		public string GetName()
		{
			return m_fish.XmlModel.Name;
		}

		/// <summary>
		/// Has no parameter lines and returns null.
		/// </summary>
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
			// Reads the nested BuyingPrice.Cost, which no other provider here does.
			ShopAndInventoryHelper.ExtractCost(m_fish.XmlModel.BuyingPrice.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_fish.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_fish.XmlModel.Image;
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
	} // class FishStockDataProvider
}
