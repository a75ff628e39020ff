/*
 * Adapts a ReelAndLine catalog entry to an item cell whose single parameter line combines line
 * strength and line capacity. The other answers read the XmlModel or are fixed.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class ReelAndLineDataProvider : IItemCellDataProvider
	{
		private ReelAndLine m_reelAndLine;
		
		public ReelAndLineDataProvider(ReelAndLine reelAndLine)
		{
			m_reelAndLine = reelAndLine;
		}

		public string GetName()
		{
			return m_reelAndLine.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// Strength and capacity fill the translated text in that order, so a translation's
			// placeholders must match that order.
			result.Add(new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_REEL_AND_LINE", m_reelAndLine.XmlModel.LineStrength, m_reelAndLine.XmlModel.LineCapacity)));
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			// Has no details list and returns null.
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			// The shared helper sets both the amount and the currency from the catalog price.
			ShopAndInventoryHelper.ExtractCost(m_reelAndLine.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_reelAndLine.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_reelAndLine.XmlModel.Image;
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
	} // class ReelAndLineDataProvider
}
