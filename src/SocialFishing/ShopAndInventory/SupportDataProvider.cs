/*
 * Adapts a Support catalog entry to an item cell. The cell names the fishing location feature the
 * item relates to and says whether the item covers it fully or partly.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class SupportDataProvider : IItemCellDataProvider
	{
		private Support m_support;
		
		public SupportDataProvider(Support support)
		{
			m_support = support;
		}

		public string GetName()
		{
			return m_support.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// The feature is looked up through the profile manager for this support item, and its
			// title fills the text below.
			FishingLocationFeature feature = UserProfileManager.GetInstance().GetSupportItemFeature(m_support);
			string text;
			// Only an efficiency exactly equal to 1.0 gets the full text. Values such as 0.5 or
			// 1.2 both get the partial text.
			if (m_support.XmlModel.Efficienty == 1.0f)
			{
				text = Localization.Translate("IDS_ITEM_DESC_SUPPORT_FULL", feature.XmlModel.Title);
			}
			else
			{
				text = Localization.Translate("IDS_ITEM_DESC_SUPPORT_PART", feature.XmlModel.Title);
			}
			result.Add(new ItemParameterGUI(text));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_support.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_support.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_support.XmlModel.Image;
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
	} // class SupportDataProvider
}
