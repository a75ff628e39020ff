/*
 * Adapts a Transport catalog entry to an item cell using only its title, cost, unlock conditions
 * and image. It has no parameter or detail lines and no texture, and both markers stay off.
 */
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class TransportDataProvider : IItemCellDataProvider
	{
		private Transport m_transport;
		
		public TransportDataProvider(Transport transport)
		{
			m_transport = transport;
		}

		public string GetName()
		{
			return m_transport.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			// Null here, not the array that providers with lines return.
			return null;
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			ShopAndInventoryHelper.ExtractCost(m_transport.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_transport.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_transport.XmlModel.Image;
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
	} // class TransportDataProvider
}
