/*
 * Adapts a FishFinder catalog entry to an item cell. Its probability bonus becomes one of four
 * accuracy descriptions, and the other answers come straight from the XmlModel or are fixed.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class FishFinderDataProvider : IItemCellDataProvider
	{
		private FishFinder m_fishFinder;
		
		public FishFinderDataProvider(FishFinder fishFinder)
		{
			m_fishFinder = fishFinder;
		}

		public string GetName()
		{
			return m_fishFinder.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// The bonus is passed with three boundaries (100, 240 and 300) and four text keys, and
			// the helper returns the key to translate. Changing the bands means editing both
			// arrays together.
			string key = ShopAndInventoryHelper.GetValueDescriptionFromRange(
				m_fishFinder.XmlModel.ProbabilityBonus,
				new float[] { 100.0f, 240.0f, 300.0f },
				new string[] { "IDS_ITEM_DESC_FISHFINDER_ACCURACY_1", "IDS_ITEM_DESC_FISHFINDER_ACCURACY_2", "IDS_ITEM_DESC_FISHFINDER_ACCURACY_3", "IDS_ITEM_DESC_FISHFINDER_ACCURACY_4" });
			// The chosen key is translated with no arguments, giving exactly one entry.
			result.Add(new ItemParameterGUI(Localization.Translate(key)));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_fishFinder.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_fishFinder.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_fishFinder.XmlModel.Image;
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
	} // class FishFinderDataProvider
}
