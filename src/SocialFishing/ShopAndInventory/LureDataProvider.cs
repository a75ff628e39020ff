/*
 * Adapts a Lure catalog entry to an item cell with a fixed description line. Unlike most
 * providers, it also gives a details list built from the fish species the lure affects.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class LureDataProvider : IItemCellDataProvider
	{
		private Lure m_lure;
		
		public LureDataProvider(Lure lure)
		{
			m_lure = lure;
		}

		public string GetName()
		{
			return m_lure.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// One translated text with no arguments, the same for every lure.
			result.Add(new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_LURE")));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			// The shared helper turns the affected species into the detail entries.
			return ShopAndInventoryHelper.GetFishDetailsForBaitsOrLures(m_lure.AffectedFishSpecies);
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_lure.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_lure.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_lure.XmlModel.Image;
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
	} // class LureDataProvider
}
