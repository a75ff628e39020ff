/*
 * Controls a display-only inventory cell for a fish record: the item is both the data and its own
 * data provider. The constructor picks the background from the species, SetupItemCell fills name,
 * params, image and background and removes the action button, and tapping the cell opens a details
 * popup anchored to the stored cell. An action sheet opened for it is dismissed at once.
 */
using log4net;
using IxleNor;
using System;
using iGUI;
using SocialFishing.Common;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class FishRecordInventoryCellController : IItemCellController, IInventoryItemCellController
	{
		protected SmartPrefab<iGUISmartPrefab_ItemObject> m_itemCell;
		protected FishRecordInventoryItem m_data;
		protected IItemCellDataProvider m_dataProvider;
		/// <summary>
		/// Chosen once in the constructor: blue for a unique species, pink otherwise.
		/// </summary>
		private iGUISmartPrefab_ItemObject.BackColor m_backColor;
		
		public event Action ManipulateClicked;
		public event Action NotEnoughMoney;
		public event Action NotEnoughCoins;

		public FishRecordInventoryCellController(FishRecordInventoryItem item)
		{
			m_data = item;
			// The record item also provides the cell's name, params, image and details.
			m_dataProvider = item;
			
			m_backColor = item.FishStats.Species.IsUnique ? 
				iGUISmartPrefab_ItemObject.BackColor.Blue :
				iGUISmartPrefab_ItemObject.BackColor.Pink;
		}
		
        public object GetData()
        {
            return m_data;
        }
		
		public void SetupItemCell(SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
		{
			m_itemCell = itemCell;
	
			itemCell.Script.SetItemName (m_dataProvider.GetName ());
			
	        itemCell.Script.SetItemParams(m_dataProvider.GetParams());
			
			// Only the asset image is used here, with no texture fallback.
			itemCell.Script.SetItemImage (m_dataProvider.GetImageAsset());
			itemCell.Script.SetIcon (iGUISmartPrefab_ItemObject.ItemIcon.None);
			
	        itemCell.Script.SetBackColor(m_backColor);
			
	        // With no button, a tap on the cell only opens details; SetupItemCell must run before
	        // SetupDetailsSheet, which reads the stored cell.
	        itemCell.Script.SetNoButton ();
			itemCell.Script.SetItemClickAction(ShowDetails);
		}
		
		public void SetupDetailsSheet (SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
		{
			ShopAndInventoryHelper.FillActionSheetWithDetailsAndShow (actionSheet.Script, m_dataProvider.GetDetails(), m_itemCell.Script.GetItemButtonAbsoluteRect ());
		}

		/// <summary>
		/// Records have no actions, so any action sheet is closed as soon as it is set up.
		/// </summary>
		public void SetupActionSheet (SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
		{
			actionSheet.Script.Dismiss ();	
		}

	    private void OnManipulateClicked() 
		{
	        if (ManipulateClicked != null) {
	            ManipulateClicked();
	        }
	    }
		
		private void OnNotEnoughMoney() 
		{
			if (NotEnoughMoney != null)
				NotEnoughMoney();
		}
		
		private void OnNotEnoughCoins() 
		{
			if (NotEnoughCoins != null)
				NotEnoughCoins();
		}
			
		protected virtual void ShowDetails ()
		{
			var actionSheet = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			SetupDetailsSheet (actionSheet);
		}
	}
}
