/*
 * Adapts a Rod catalog entry to an item cell with two parameter lines: one combining power and
 * length, and one describing the rod's action.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class RodDataProvider : IItemCellDataProvider
	{
		private Rod m_rod;

		public RodDataProvider(Rod rod)
		{
			m_rod = rod;
		}

		public string GetName()
		{
			return m_rod.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();
			// Power and length fill the first line, in that order.
			result.Add(new ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_ROD", m_rod.XmlModel.Power, m_rod.XmlModel.Length)));
			// The action value is passed with boundaries 1.0, 1.5 and 2.0 and four text keys, and
			// the helper returns the key. The bands change only by editing both arrays together.
			string key = ShopAndInventoryHelper.GetValueDescriptionFromRange(
				m_rod.XmlModel.Action,
				new float[] { 1.0f, 1.5f, 2.0f},
				new string[]{ "IDS_ITEM_DESC_ROD_ACTION_1", "IDS_ITEM_DESC_ROD_ACTION_2", "IDS_ITEM_DESC_ROD_ACTION_3", "IDS_ITEM_DESC_ROD_ACTION_4" });
			result.Add(new ItemParameterGUI(Localization.Translate(key)));
			// The order is fixed: the power line comes before the action line.
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_rod.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_rod.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_rod.XmlModel.Image;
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
	} // class RodDataProvider
}
