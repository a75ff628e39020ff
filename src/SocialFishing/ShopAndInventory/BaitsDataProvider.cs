/*
 * Supplies the display data for one bait entry to shop and inventory cells: its name, an optional
 * pack-size parameter, fish details, cost, unlock conditions and image asset, all read from the
 * wrapped catalog entry. Cell controllers call these getters while they build a cell and its
 * popups, and nothing changes after construction.
 */
using System.Collections.Generic;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.ShopAndInventory
{
    public class BaitsDataProvider : IItemCellDataProvider
    {
        private Catalog.Baits m_baits;
        private bool m_displayPackSize;

        public BaitsDataProvider(Catalog.Baits baits, bool displayPackSize)
        {
            m_baits = baits;
            m_displayPackSize = displayPackSize;
        }

        public string GetName()
        {
            return m_baits.XmlModel.Title;
        }

        public iGUI.ItemParameterGUI[] GetParams()
        {
            List<iGUI.ItemParameterGUI> param = new List<iGUI.ItemParameterGUI>();
            // When the flag is false the result is an empty array rather than null.
            if (m_displayPackSize)
            {
                param.Add(new iGUI.ItemParameterGUI(Localization.Translate("IDS_ITEM_DESC_PACK_SIZE", m_baits.XmlModel.Number)));
            }
            return param.ToArray();
        }

        public iGUI.ItemParameterGUI[] GetDetails()
        {
            return ShopAndInventoryHelper.GetFishDetailsForBaitsOrLures(m_baits.FishSpecies);
        }

        public void GetCost(out int amount, out iGUI.Currency currency)
        {
            ShopAndInventoryHelper.ExtractCost(m_baits.XmlModel.Cost, out amount, out currency);
        }

        public Catalog.UnlockConditionVariants GetUnlockConditions()
        {
            return m_baits.UnlockConditionVariants;
        }

        public Asset GetImageAsset()
        {
            return m_baits.XmlModel.Image;
        }

        /// <summary>
        /// No texture is supplied here, and the cell controllers fall back to this only when
        /// GetImageAsset returns null.
        /// </summary>
        public UnityEngine.Texture2D GetImageTexture()
        {
            return null;
        }

        /// <summary>
        /// DisplayCaviar and DisplayBroken are both fixed at false, so a bait cell is given no roe
        /// icon.
        /// </summary>
        public bool DisplayCaviar()
        {
            return false;
        }

        public bool DisplayBroken()
        {
            return false;
        }
    }
}
