/*
 * Routes every dialog of the management screen through one ActiveOnlyDialogDisplayImpl built on
 * the screen's main container. The constructor builds one controller per popup and picks
 * small-screen prefabs where the device needs them. Each Show method calls the controller's Show
 * first and only then configures its Dialog. The IDialogDisplay members simply forward to the
 * shared display implementation. Level-up, stock-info and share popups get a new controller or
 * prefab on every call rather than a stored one.
 */
using System;
using iGUI;

namespace SocialFishing
{
	public class ManagementGUIDirector : iGUI.IDialogDisplay
	{
		public ManagementGUIDirector(iGUISmartPrefab_ManagementScreen managementScreen)
		{
			// managementScreen is dereferenced on the next line, so a null screen would fail
			// there.
			IxleNor.Debug.Assert(managementScreen != null);
			
			m_mainContainer			= managementScreen.MainContainer;
			ManagementScreen		= managementScreen;
			// Messages and every controller below receive this same instance, so all windows,
			// popups and alerts share one display.
			m_dialogDisplayImpl		= new ActiveOnlyDialogDisplayImpl (m_mainContainer);
			Messages				= new Common.MessagesGUIContainer (m_dialogDisplayImpl);
			
			m_mainMenu				= new WindowController<iGUISmartPrefab_MainMenuPopup>(m_dialogDisplayImpl);
			m_worldMap				= new WindowController<iGUISmartPrefab_WorldmapPopup>(m_dialogDisplayImpl);
			m_localMap				= new WindowController<iGUISmartPrefab_LocalmapPopup>(m_dialogDisplayImpl);
			m_rate					= new WindowController<iGUISmartPrefab_RatePopup>(m_dialogDisplayImpl);
			
			// On small screens, shop and inventory keep their script types but take an alternate
			// prefab name, while lake management and records switch to different script types.
			if (ScreenProperties.isDeviceHasSmallScreen ()) 
			{
				m_shop				= new CachedWindowController<iGUISmartPrefab_ShopPopup>(m_dialogDisplayImpl, "iGUISmartPrefab_SmallShopPopup");
				m_inventory			= new CachedWindowController<iGUISmartPrefab_InventoryPopup>(m_dialogDisplayImpl, "iGUISmartPrefab_SmallInventoryPopup");
				m_lakeManagement	= new CachedWindowController<iGUISmartPrefab_LakePopupSmallScreen>(m_dialogDisplayImpl);
				m_records			= new CachedWindowController<iGUISmartPrefab_RecordPopupSmallScreen>(m_dialogDisplayImpl);
			}
			else 
			{
				m_shop				= new CachedWindowController<iGUISmartPrefab_ShopPopup>		(m_dialogDisplayImpl);
				m_inventory			= new CachedWindowController<iGUISmartPrefab_InventoryPopup>(m_dialogDisplayImpl);
				m_lakeManagement	= new CachedWindowController<iGUISmartPrefab_LakePopup>		(m_dialogDisplayImpl);
				m_records			= new CachedWindowController<iGUISmartPrefab_RecordPopup>	(m_dialogDisplayImpl);
			}

			// This runs after either branch, so both inventory variants share the director's
			// Messages container.
			m_inventory.Dialog.messagesGUI = Messages;

			// The visitor popup uses the same prefab whatever the screen size.
			m_lakeVisitor			= new CachedWindowController<iGUISmartPrefab_LakePopupVisitor>(m_dialogDisplayImpl);
		}

		public iGUISmartPrefab_ManagementScreen ManagementScreen { get; private set; }
		
		public Common.MessagesGUIContainer Messages { get; private set; }
		
		public iGUISmartPrefab_MainMenuPopup ShowMainMenu()
		{
			m_mainMenu.Show();
			// The main menu receives this director as its DialogDisplay, so anything it asks to
			// display goes through the forwarding methods below.
			m_mainMenu.Dialog.DialogDisplay = this;
			return m_mainMenu.Dialog;
		}
		
		public void HideMainMenu()
		{
			m_mainMenu.Hide();
		}
		
		public iGUISmartPrefab_ShopPopup ShowShop(iGUISmartPrefab_ShopPopup.Category[] visibleCategories)
		{
			m_shop.Show();
			// The visible categories are applied again on every Show, after the dialog is
			// displayed.
			m_shop.Dialog.SetVisibleCategories(visibleCategories);
			return m_shop.Dialog;
		}
		
		public void HideShop()
		{
			m_shop.Hide();
		}
		
		public iGUISmartPrefab_InventoryPopup ShowInventory()
		{
			m_inventory.Show();
			return m_inventory.Dialog;	
		}
		
		public void HideInventory()
		{
			m_inventory.Hide();
		}

		public void ShowWorldMap()
		{
			m_worldMap.Show();
			// The world map gets a back-reference to the director so it can open other screens
			// through it.
			m_worldMap.Dialog.SetManagementGUIDirector(this);
		}

		public void HideWorldMap()
		{
			m_worldMap.Hide();
		}

		public iGUISmartPrefab_LocalmapPopup ShowLocalMap()
		{
			m_localMap.Show();
			m_localMap.Dialog.SetManagementGUIDirector(this);
			return m_localMap.Dialog;	
		}
		
		public void HideLocalMap()
		{
			m_localMap.Hide();
		}
		
		public void ShowLakeManagementScreen(MOLake lake)
		{
			if(m_lakeManagement != null)
			{
				// The dialog is reached through iGUISmartPrefab_LakePopupBase because the field's
				// concrete prefab differs between the two screen-size branches.
				m_lakeManagement.Show();
				(m_lakeManagement.Dialog as iGUISmartPrefab_LakePopupBase).ShowLake(lake);			
			}
		}

		public void ShowLakeVisitorScreen(MOLake lake)
		{
			if(m_lakeVisitor != null)
			{
				m_lakeVisitor.Show();
				// This field is typed with the visitor prefab, so ShowLake is called without a
				// cast.
				m_lakeVisitor.Dialog.ShowLake(lake);			
			}
		}
			
		
		public void ShowRecords(MOBuilding building, Management.RecordsBuildingFeature feature)
		{
			if(m_records != null)
			{
				// Like lake management, the records dialog is reached through
				// iGUISmartPrefab_RecordPopupBase because its prefab type depends on screen size.
				m_records.Show();
				(m_records.Dialog as iGUISmartPrefab_RecordPopupBase).ShowRecordsBuilding(building, feature);			
			}
		}
		
		public void SetEditBuildingsMode()
		{
			// Mode switching is handled by the management screen itself; the director only
			// forwards the call.
			ManagementScreen.SetBuildingMode ();
		}

		public void SetGeneralMode()
		{
			ManagementScreen.SetGeneralMode ();
		}

		public iGUISmartPrefab_RatePopup ShowRate ()
		{
			m_rate.Show ();
			return m_rate.Dialog;
		}

		public void HideRate()
		{
			m_rate.Hide ();
		}

		public void ShowFishStockInfo (Catalog.FishSpecies item)
		{
			// The information popup is created on each call inside the current display container
			// and is never cached.
			SmartPrefab<iGUISmartPrefab_InformationPopup> screen = SmartPrefab<iGUISmartPrefab_InformationPopup>.Create (GetContainerToDisplay());
			screen.Script.SetTitle(Localization.Translate("IDS_DIALOG_STOCK_TITLE"));
			screen.Script.SetDescription(Localization.Translate("IDS_DIALOG_STOCK_MESSAGE", item.XmlModel.Name));
			screen.Script.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
			screen.Script.SetIcon (item.XmlModel.Image.Path);
			screen.Script.SetStyle(false, 0);
			// One handler serves both dismissal and the continue button: it hides the dialog
			// through the display, then detaches its root element from its parent.
			System.Action<iGUI.IDismissableDialog> onDismissClicked = delegate(iGUI.IDismissableDialog dialog) {
					HideDialog(dialog);
					screen.Script.GetRootElement().RemoveFromParent();
				};
			screen.Script.Dismissed += onDismissClicked;
			screen.Script.ContinueButtonClicked += onDismissClicked;
			ShowPopup (screen.Script);
		}

		/// <summary>
		/// These IDialogDisplay members add nothing of their own and delegate straight to the
		/// shared display implementation.
		/// </summary>
		public void ShowWindow (iGUI.IDialog windowToShow)
		{
			m_dialogDisplayImpl.ShowWindow (windowToShow);
		}

		public void ShowPopup (iGUI.IDialog dialogToShow)
		{
			m_dialogDisplayImpl.ShowPopup (dialogToShow);
		}

		public void ShowAlert (iGUI.IDialog dialogToShow)
		{
			m_dialogDisplayImpl.ShowAlert(dialogToShow);
		}

		public void HideDialog (iGUI.IDialog dialogToHide)
		{
			m_dialogDisplayImpl.HideDialog (dialogToHide);
		}
		
		public iGUI.iGUIContainer GetContainerToDisplay ()
		{
			return m_dialogDisplayImpl.GetContainerToDisplay();
		}
	
		public iGUI.IDialog GetActiveDialog()
		{
			return m_dialogDisplayImpl.GetActiveDialog();
		}

		public PopupController<iGUISmartPrefab_LevelupPopup> ShowLevelUpScreen ()
		{
			// A new controller is created on every call and returned so the caller can manage that
			// popup.
			PopupController<iGUISmartPrefab_LevelupPopup> popup = new PopupController<iGUISmartPrefab_LevelupPopup> (m_dialogDisplayImpl);
			popup.Show ();
			return popup;
		}


		public PopupController<iGUISmartPrefab_FishCollectionCompletePopup> ShowFishCollectionCompletePopup (Catalog.FishSpeciesCollection collection, Action<PopupController<iGUISmartPrefab_FishCollectionCompletePopup>> shareClicked)
		{
			PopupController<iGUISmartPrefab_FishCollectionCompletePopup> popup = new PopupController<iGUISmartPrefab_FishCollectionCompletePopup> (m_dialogDisplayImpl);
			popup.Show ();
			popup.Dialog.SetValues (collection);
			// The caller's callback may be null; when it is set, it receives the popup controller,
			// for example so it can close the popup after sharing.
			popup.Dialog.ShareButtonClicked += delegate {
				if(shareClicked != null)
					shareClicked(popup);
			};
			return popup;
		}

		public PopupController<iGUISmartPrefab_NewLakeBoughtPopup> ShowLakeWasBoughtPopup (Catalog.Lake lake, Action<PopupController<iGUISmartPrefab_NewLakeBoughtPopup>> shareClicked)
		{
			// This follows the same pattern as the collection popup: a fresh controller, values
			// set after Show, and an optional share callback.
			PopupController<iGUISmartPrefab_NewLakeBoughtPopup> popup = new PopupController<iGUISmartPrefab_NewLakeBoughtPopup> (m_dialogDisplayImpl);
			popup.Show ();
			popup.Dialog.SetValues (lake);
			popup.Dialog.ShareButtonClicked += delegate {
				if(shareClicked != null)
					shareClicked(popup);
			};
			return popup;
		}





		private ActiveOnlyDialogDisplayImpl			m_dialogDisplayImpl;

		
		iGUI.iGUIContainer							m_mainContainer;
		
		WindowController<iGUISmartPrefab_MainMenuPopup>			m_mainMenu;
		CachedWindowController<iGUISmartPrefab_ShopPopup>		m_shop;
		CachedWindowController<iGUISmartPrefab_InventoryPopup>	m_inventory;
		WindowController<iGUISmartPrefab_WorldmapPopup>			m_worldMap;
		WindowController<iGUISmartPrefab_LocalmapPopup>			m_localMap;
		/// <summary>
		/// These two fields use the non-generic IDialogController because the concrete prefab type
		/// is chosen at run time.
		/// </summary>
		IDialogController										m_lakeManagement;
		IDialogController<iGUISmartPrefab_LakePopupVisitor>		m_lakeVisitor;
		IDialogController										m_records;
		WindowController<iGUISmartPrefab_RatePopup>				m_rate;

	}
}
