/*
 * Drives an inventory cell for a loot item, where the item itself serves as the data provider. A
 * cell whose count is zero is drawn blank, and every cell uses the background color given at
 * construction. No cell gets a button; a tap opens a details sheet placed against the cell that
 * SetupItemCell keeps.
 */
using System;

namespace SocialFishing.ShopAndInventory
{
    public class LootInventoryCellController : IItemCellController, IInventoryItemCellController
    {
        protected iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> m_itemCell;
        protected LootInventoryItem m_data;
        protected IItemCellDataProvider m_dataProvider;

        public event Action ManipulateClicked;
        public event Action NotEnoughMoney;
        public event Action NotEnoughCoins;

        iGUISmartPrefab_ItemObject.BackColor m_backColor;

        public LootInventoryCellController(LootInventoryItem item, iGUISmartPrefab_ItemObject.BackColor color)
        {
            m_data = item;
            // The same object serves as both the data and the provider.
            m_dataProvider = item;
            m_backColor = color;
        }

        public object GetData()
        {
            return m_data;
        }

        public void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
        {
            m_itemCell = itemCell;
            // A count of zero or below clears the name, params and image instead of reading the
            // provider.
            if (m_data.GetCount() > 0)
            {
                itemCell.Script.SetItemName(m_dataProvider.GetName());
                itemCell.Script.SetItemParams(m_dataProvider.GetParams());
                itemCell.Script.SetItemImage(m_dataProvider.GetImageAsset());
            }
            else
            {
                itemCell.Script.SetItemName(string.Empty);
                itemCell.Script.SetItemParams(null);
                // The cast selects the texture overload of SetItemImage, because a bare null would
                // be ambiguous between the overloads.
                itemCell.Script.SetItemImage((UnityEngine.Texture2D)null);
            }

            itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.None);
            itemCell.Script.SetBackColor(m_backColor);

            itemCell.Script.SetNoButton();

            itemCell.Script.SetItemClickAction(ShowDetails);
        }

        public void SetupDetailsSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            ShopAndInventoryHelper.FillActionSheetWithDetailsAndShow(actionSheet.Script, m_dataProvider.GetDetails(), m_itemCell.Script.GetItemButtonAbsoluteRect());
        }

        public void SetupActionSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            //loot doesn't support any action
            actionSheet.Script.Dismiss();
        }

        void OnManipulateClicked()
        {
            if (ManipulateClicked != null)
            {
                ManipulateClicked();
            }
        }

        void OnNotEnoughMoney()
        {
            if (NotEnoughMoney != null)
            {
                NotEnoughMoney();
            }
        }

        void OnNotEnoughCoins()
        {
            if (NotEnoughCoins != null)
            {
                NotEnoughCoins();
            }
        }

        /// <summary>
        /// A new popup is created on each tap, and the details come from the item even when the
        /// cell is drawn blank.
        /// </summary>
        protected virtual void ShowDetails()
        {
            var detailsPopup = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
            SetupDetailsSheet(detailsPopup);
        }

    }
}
