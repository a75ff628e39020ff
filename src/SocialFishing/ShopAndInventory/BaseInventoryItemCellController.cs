/*
 * Drives one inventory grid cell and its popups for a user-profile item of type T. SetupItemCell
 * must run first: it stores the cell and fills name, params, image, background and main button
 * from the data provider and the item's capability interfaces (equippable, countable, chargeable,
 * brokenable). SetupActionSheet builds fix, equip or unequip, use and sell buttons from the same
 * interfaces, and both popup methods place themselves using the stored cell. Subclasses override
 * Use, CanUse, IsUnequipAllowed and the sell methods. Profile changes go through the
 * UserProfileManager singleton's Inventory.
 */
using log4net;

using System;

using iGUI;

using SocialFishing.Catalog;
using SocialFishing.Common;
using SocialFishing.UserProfile;

namespace SocialFishing.ShopAndInventory
{
	public class BaseInventoryItemCellController<T> : IItemCellController, IInventoryItemCellController
		where T : UPBaseItem
	{
		/// <summary>
		/// Static fields of a generic class are separate for each closed type, so each T gets its
		/// own logger; only Sell writes to it.
		/// </summary>
		static ILog LOG = LogManager.GetLogger (typeof(BaseInventoryItemCellController<T>));
		
		/// <summary>
		/// Set by SetupItemCell; SetupDetailsSheet and SetupActionSheet read it to position popups,
		/// so calling them before SetupItemCell fails.
		/// </summary>
		protected SmartPrefab<iGUISmartPrefab_ItemObject> m_itemCell;
		
		protected T m_data;
		protected IItemCellDataProvider m_dataProvider;
		protected MessagesGUIContainer m_messages;
		
		/// <summary>
		/// ManipulateClicked fires from the cell's main button; the two currency events fire from
		/// the get-more button that the fix action adds when the player cannot pay.
		/// </summary>
		public event Action ManipulateClicked;
		public event Action NotEnoughMoney;
		public event Action NotEnoughCoins;

		/// <summary>
		/// Only stores its arguments; nothing is drawn until SetupItemCell is called. A null
		/// messages container makes the sell actions skip their confirmation.
		/// </summary>
		public BaseInventoryItemCellController(T item, IItemCellDataProvider dataProvider, MessagesGUIContainer messages)
		{
			m_data = item;
			m_dataProvider = dataProvider;
			m_messages = messages;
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
			
			// A catalog asset takes priority; the provider's texture is used only when no asset is
			// returned.
			Catalog.XMLModel.Asset imageAsset = m_dataProvider.GetImageAsset ();
			if (imageAsset != null) {
				itemCell.Script.SetItemImage(imageAsset);
			} else {
	        	itemCell.Script.SetItemImage (m_dataProvider.GetImageTexture ());
			}
			
			// Equipped items get a yellow background, everything else (including items that cannot
			// be equipped) green.
			IUPEquippableItem equippableItem = m_data as IUPEquippableItem;
			bool isItemEquipped = false;
			if (equippableItem != null && 
			    UserProfileManager.GetInstance().Inventory.IsItemEquipped(equippableItem)) {
				isItemEquipped = true;
			}
        	if (isItemEquipped) {
            	itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Yellow);
        	} else {
            	itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Green);
        	}
			
			IUPCountableItem countableItem = m_data as IUPCountableItem;
			// -1 marks an item that is not countable; the button text below tests for it.
			int amount = -1;
			if (countableItem != null) {
				amount = countableItem.Amount;
			}
			
			IUPChargableItem chargableItem = m_data as IUPChargableItem;
			int charge = -1;
			if(chargableItem != null) {
				// Charge as a percentage rounded up, e.g. Charge 1 of MaxCharge 3 gives 33.3,
				// shown as 34; the Min caps it at 100 if Charge exceeds MaxCharge.
				int value = (int)UnityEngine.Mathf.Ceil((100.0f * chargableItem.Charge) / chargableItem.ChargableType.MaxCharge);
				charge = UnityEngine.Mathf.Min(value, 100);
			}
			
			IUPBrokenableItem brokenableItem = m_data as IUPBrokenableItem;
	        bool isBroken = false;
	        if (brokenableItem != null && brokenableItem.Broken) {
	            isBroken = true;
	        }
	        
			// A broken item gets a red button and broken icon, which replace any amount or charge
			// label.
			if (isBroken) {
	            itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.Broken);
				
	            string buttonText = Localization.Translate("IDS_BUTTON_BROKEN");
	            itemCell.Script.SetButton(iGUISmartPrefab_ItemObject.ButtonColor.Red, buttonText, OnManipulateClicked);
	        } else {
	            if (m_dataProvider.DisplayCaviar()) {
	                itemCell.Script.SetIcon (iGUISmartPrefab_ItemObject.ItemIcon.Roe);
	            } else {
	                itemCell.Script.SetIcon (iGUISmartPrefab_ItemObject.ItemIcon.None);
	            }
				
				string buttonText;
				// Amount is checked before charge, so an item that is both countable and
				// chargeable shows its amount.
				if (amount != -1) {
					buttonText = Localization.Translate ("IDS_BUTTON_USE_COUNTABLE", amount);
				} else if (charge != -1) {
					buttonText = Localization.Translate ("IDS_BUTTON_USE_CHARGEABLE", charge);
				} else {
					buttonText = Localization.Translate ("IDS_BUTTON_USE");
				}
	            itemCell.Script.SetButton (iGUISmartPrefab_ItemObject.ButtonColor.Blue, buttonText, OnManipulateClicked);
	        }
			
	        if (!HasActions()) {
	            itemCell.Script.SetNoButton ();
	        }
			// Tapping the item body, as opposed to its button, opens the details popup.
			itemCell.Script.SetItemClickAction(ShowDetails);
		}
		
		public virtual void SetupDetailsSheet (SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
		{
			// The details popup is anchored to the item button of the cell stored by
			// SetupItemCell.
			ShopAndInventoryHelper.FillActionSheetWithDetailsAndShow (actionSheet.Script, m_dataProvider.GetDetails(), m_itemCell.Script.GetItemButtonAbsoluteRect ());
		}

	    /// <summary>
	    /// Returns true for every item, so each cell keeps the button set above.
	    /// </summary>
	    private bool HasActions() 
		{
	        return true;
	    }
		
	    /// <summary>
	    /// Asserts the item is not already equipped before equipping; any item that is not
	    /// equippable throws NotImplementedException.
	    /// </summary>
	    protected virtual void Equip() 
		{
	        if (m_data is IUPEquippableItem) {
				IxleNor.Debug.Assert (
					!UserProfileManager.GetInstance().Inventory.IsItemEquipped((IUPEquippableItem)m_data),
				    "#16993. Trying to equip already equiped item");
	            UserProfileManager.GetInstance().Inventory.EquipItem((IUPEquippableItem)m_data);
	        } else {
	            throw new NotImplementedException();
	        }
	    }
			
	    /// <summary>
	    /// Mirror of Equip: asserts the item is currently equipped, then unequips it;
	    /// non-equippable items throw.
	    /// </summary>
	    protected virtual void UnEquip() 
		{
	        if (m_data is IUPEquippableItem) {
				IxleNor.Debug.Assert( m_data is IUPEquippableItem &&
				  UserProfileManager.GetInstance().Inventory.IsItemEquipped((IUPEquippableItem)m_data));
	            UserProfileManager.GetInstance().Inventory.UnequipItem((IUPEquippableItem)m_data);
	        } else {
	            throw new NotImplementedException();
	        }
	    }
			
		/// <summary>
		/// Repairs through the inventory, then plays the fix sound; items that cannot break throw
		/// NotImplementedException.
		/// </summary>
		protected virtual void Fix() 
		{
			if (m_data is IUPBrokenableItem) {
				UserProfileManager.GetInstance().Inventory.FixItem(m_data);
				GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonFixItem);
			} else {
				throw new NotImplementedException();
			}
		}
		
		/// <summary>
		/// With a messages container the sale waits for Yes in a confirmation alert, and No does
		/// nothing; without one the item is sold at once.
		/// </summary>
		protected virtual void Sell()
		{
			Action yesAction = () => {
				LOG.Debug ("yesAction");
				UserProfileManager.GetInstance().Inventory.SellItem(m_data);
				GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonSell);
			};
			
			if (m_messages != null) {
				LOG.Debug ("m_messages != null");
				string message = Localization.Translate ("IDS_DIALOG_ITEM_SELL_ALERT");
				m_messages.ShowYesNoAlert (message, yesAction, null);
			} else {
				LOG.Debug ("m_messages == null");
				yesAction ();
			}
		}
		
		/// <summary>
		/// Same confirmation text and flow as Sell, but the whole stack goes through
		/// Inventory.SellAll.
		/// </summary>
		protected virtual void SellAll()
		{
			Action yesAction = () => {
				UserProfileManager.GetInstance().Inventory.SellAll(m_data);
				GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonSell);
			};
			
			if (m_messages != null) {
				string message = Localization.Translate ("IDS_DIALOG_ITEM_SELL_ALERT");
				m_messages.ShowYesNoAlert (message, yesAction, null);
			} else {
				yesAction ();
			}
		}
		
		/// <summary>
		/// SetupActionSheet calls this for every consumable item, so any consumable subclass must
		/// override it or building the action sheet throws.
		/// </summary>
		protected virtual bool CanUse()
		{
			throw new NotImplementedException ();
		}
		
		/// <summary>
		/// By default an equipped item shows a disabled Equip button instead of Unequip; subclasses
		/// return true to allow unequipping.
		/// </summary>
		protected virtual bool IsUnequipAllowed() 
		{
			return false;
		}
		
		protected virtual void Use()
		{
			throw new NotImplementedException ();
		}
		
		/// <summary>
		/// Buttons are added in a fixed order: fix, equip or unequip, use, then sell. Every button
		/// closes the sheet before running its action.
		/// </summary>
		public virtual void SetupActionSheet (SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
		{
	        iGUISmartPrefab_ActionSheet popup = actionSheet.Script;
            UserProfileManager profile = UserProfileManager.GetInstance();
	                
	        // Starts from an empty sheet before any button is added.
	        popup.SetElementsCount(0);
			
	        IUPBrokenableItem brokenableItem = m_data as IUPBrokenableItem;
	        bool isFixAdded = false;
	        // Price and currency come from the inventory; when the player cannot afford the fix,
	        // its button is disabled and a get-more-money-or-coins button is added after it.
	        if (brokenableItem != null && brokenableItem.Broken) {
			
	            isFixAdded = true;
				int fixPrice;
				iGUI.Currency currency;
				profile.Inventory.GetFixPrice(m_data, out fixPrice, out currency);
		            
				bool canBuy = profile.Resource.HaveEnoughMoneyOrCoins(fixPrice, currency);
		            
	            string buttonText = Localization.Translate("IDS_BUTTON_FIX");				
	            popup.AddButton(buttonText, fixPrice.ToString(), currency, canBuy , () => { 
	                popup.Dismiss(); 
	                Fix(); 
	            });
		            
	            if (!canBuy) {
	                ShopAndInventoryHelper.FillActionSheetWithGetMoreMoneyOrCoinsButton(popup, fixPrice, currency, OnNotEnoughMoney, OnNotEnoughCoins);
	            }
	        }
			
	        IUPEquippableItem equippableItem = m_data as IUPEquippableItem;
	        if (equippableItem != null) {
	            // Equip and unequip stay disabled while the item is broken and needs fixing first.
	            bool enabled = !isFixAdded;
				
				bool isItemEquipped = profile.Inventory.IsItemEquipped(equippableItem);
	            if (isItemEquipped) {
					// An equipped item gets Unequip only when the subclass allows it; otherwise it
					// gets an Equip button that is always disabled.
					if (IsUnequipAllowed()) {
						string buttonText = Localization.Translate("IDS_BUTTON_UNEQUIP");			
						popup.AddButton (buttonText, enabled, () => { 
			                popup.Dismiss(); 
			                UnEquip(); 
						});
					} else {
						string buttonText = Localization.Translate("IDS_BUTTON_EQUIP");			
						popup.AddButton (buttonText, false, () => { 
			                popup.Dismiss(); 
			                Equip(); 
						});
					}
	            } else {
		            string buttonText = Localization.Translate("IDS_BUTTON_EQUIP");			
		            popup.AddButton (buttonText, enabled, () => { 
		                popup.Dismiss(); 
		                Equip(); 
		            });
				}
			}
				
			IUPConsumableItem consumableItem = m_data as IUPConsumableItem;
	        if (consumableItem != null) {		
	            string buttonText = Localization.Translate("IDS_BUTTON_USE");
				// The Use button's enabled state comes from CanUse, which subclasses define per
				// item kind.
				popup.AddButton (buttonText, CanUse(), () => { 
	                popup.Dismiss(); 
	                Use(); 
	            });
	        }
			
			// cash actions
			IUPCountableItem countableItem = m_data as IUPCountableItem;
			// -1 marks a non-countable item, which is sold as a single unit.
			int amount = -1;
			if (countableItem != null) {
				amount = countableItem.Amount;
			}
				
			// One Sell button for non-countable items or a stack of 1; larger stacks get Sell one
			// and Sell all, e.g. amount 5 prices Sell one for 1 unit and Sell all for 5. Sell
			// buttons are always enabled.
			if (amount == -1 || amount == 1) {
	            string buttonText = Localization.Translate("IDS_BUTTON_SELL");
				int sellPrice;
				iGUI.Currency currency;
				profile.Inventory.GetSellPrice(m_data, 1, out sellPrice, out currency);
				popup.AddButton(buttonText, "+" + sellPrice, currency, true, () => {
					popup.Dismiss();
					Sell();
				});
			} else {
	            string buttonText1 = Localization.Translate("IDS_BUTTON_SELL_ONE");
				int sellPrice1;
				iGUI.Currency currency1;
				profile.Inventory.GetSellPrice(m_data, 1, out sellPrice1, out currency1);
				popup.AddButton(buttonText1, "+" + sellPrice1, currency1, true, () => {
					popup.Dismiss();
					Sell();
				});
				
	            string buttonText2 = Localization.Translate("IDS_BUTTON_SELL_ALL");
				int sellPrice2;
				iGUI.Currency currency2;
				profile.Inventory.GetSellPrice(m_data, amount, out sellPrice2, out currency2);
				popup.AddButton(buttonText2, "+" + sellPrice2, currency2, true, () => {
					popup.Dismiss();
					SellAll();
				});
			}
			
	        // Sized after all buttons are added, then placed at the cell's action button.
	        popup.AutoSize();
	        popup.SetPosition(m_itemCell.Script.GetActionButtonAbsoluteRect());
	    }

	    /// <summary>
	    /// Raises ManipulateClicked only when something has subscribed, so the main button is safe
	    /// with no listeners.
	    /// </summary>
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
			
		/// <summary>
		/// Each tap creates a new action sheet popup and fills it.
		/// </summary>
		protected virtual void ShowDetails ()
		{
			var actionSheet = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			SetupDetailsSheet(actionSheet);
		}
	}
}
