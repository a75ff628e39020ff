/*
 * Minimal cell controller that stores one data object and returns it from GetData. SetupItemCell
 * is virtual so subclasses such as LootCellController can draw the cell.
 */
using System;
namespace SocialFishing.ShopAndInventory
{
    public class CellControllerBase<T> : IItemCellController
    {
        protected T m_data;
        public CellControllerBase(T data)
        {
            m_data = data;
        }

        public object GetData()
        {
            return m_data;
        }

        public virtual void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
        {
            throw new NotImplementedException();
        }
        public void SetupDetailsSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            throw new NotImplementedException();
        }
    }
}
