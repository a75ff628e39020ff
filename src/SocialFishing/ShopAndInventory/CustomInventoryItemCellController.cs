/*
 * Drives an inventory cell for an item that reports its own count and whether it can be sold or
 * used, while the display text and images come from a separate data provider. SetupItemCell fills
 * the cell and keeps a reference to it, because both the details sheet and the action sheet are
 * positioned against that cell, so it must run before either sheet is built. The cell's button
 * only raises ManipulateClicked. SetupActionSheet builds the sell and use choices, whose handlers
 * Sell, SellAll and Use are virtual for subclasses.
 */
using System;
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.ShopAndInventory
{
    public class CustomInventoryItemCellController<T> : IItemCellController, IInventoryItemCellController
        where T : ICustomInventoryItem
    {
        /// <summary>
        /// SetupItemCell sets this, and it is null until then, so both sheet builders rely on that
        /// call having happened.
        /// </summary>
        protected iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> m_itemCell;
        protected T m_data;
        protected IItemCellDataProvider m_dataProvider;

        public event Action ManipulateClicked;
        public event Action NotEnoughMoney;
        public event Action NotEnoughCoins;

        public CustomInventoryItemCellController(T item, IItemCellDataProvider dataProvider)
        {
            m_data = item;
            m_dataProvider = dataProvider;
        }

        public object GetData()
        {
            return m_data;
        }

        public void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
        {
            m_itemCell = itemCell;
            itemCell.Script.SetItemName(m_dataProvider.GetName());
            itemCell.Script.SetItemParams(m_dataProvider.GetParams());
            // An asset takes priority, and the provider's texture is used only when the asset is
            // null.
            Asset asset = m_dataProvider.GetImageAsset();
            if (asset != null)
            {
                itemCell.Script.SetItemImage(asset);
            }
            else
            {
                itemCell.Script.SetItemImage(m_dataProvider.GetImageTexture());
            }
            itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Green);

            // The value -1 marks an item without a count. Otherwise the count goes into the button
            // label: a count of 3, for example, is passed into the IDS_BUTTON_USE_COUNTABLE text.
            int countable = -1;
            if (m_data.IsCountable())
            {
                countable = m_data.GetCount();
            }

            if (m_dataProvider.DisplayCaviar())
            {
                itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.Roe);
            }
            else
            {
                itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.None);
            }

            // An item that can be neither sold nor used gets no button at all.
            if (HaveActions())
            {
                string title;
                if (countable != -1)
                {
                    title = Localization.Translate("IDS_BUTTON_USE_COUNTABLE", countable);
                }
                else
                {
                    title = Localization.Translate("IDS_BUTTON_USE");
                }
                // The button does not act by itself; a click only raises ManipulateClicked.
                itemCell.Script.SetButton(iGUISmartPrefab_ItemObject.ButtonColor.Blue, title, OnManipulateClicked);
            }
            else
            {
                itemCell.Script.SetNoButton();
            }

            itemCell.Script.SetItemClickAction(ShowDetails);
        }

        public virtual void SetupDetailsSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            ShopAndInventoryHelper.FillActionSheetWithDetailsAndShow(actionSheet.Script, m_dataProvider.GetDetails(), m_itemCell.Script.GetItemButtonAbsoluteRect());
        }

        bool HaveActions()
        {
            return m_data.IsSellable() || m_data.IsUsable();
        }

        protected virtual void Sell()
        {
            throw new NotImplementedException();
        }

        protected virtual void SellAll()
        {
            throw new NotImplementedException();
        }

        protected virtual void Use()
        {
            throw new NotImplementedException();
        }

        public void SetupActionSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            iGUISmartPrefab_ActionSheet popup = actionSheet.Script;
            // Clears any earlier buttons so the sheet is rebuilt from scratch each time.
            popup.SetElementsCount(0);
            if (m_data.IsSellable())
            {
                int countable = -1;
                if (m_data.IsCountable())
                {
                    countable = m_data.GetCount();
                }
                // A non-countable item or a stack of one gets a single sell button priced for one
                // unit. Any other count gets two buttons: with a stack of 5, "sell one" shows the
                // price for 1 and "sell all" shows the price for 5, each written as "+" followed
                // by the amount.
                if ((countable == -1) || (countable == 1))
                {
                    string title = Localization.Translate("IDS_BUTTON_SELL");
                    int amount;
                    iGUI.Currency currency;
                    m_data.GetSellPrice(1, out amount, out currency);
                    popup.AddButton(title, "+" + amount, currency, true, () =>
                            {
                                // Each handler dismisses the popup before it runs the action.
                                popup.Dismiss();
                                Sell();
                            });
                }
                else
                {
                    string item_01_title = Localization.Translate("IDS_BUTTON_SELL_ONE");
                    int amount;
                    iGUI.Currency currency;
                    m_data.GetSellPrice(1, out amount, out currency);
                    popup.AddButton(item_01_title, "+" + amount, currency, true, () =>
                            {
                                popup.Dismiss();
                                Sell();
                            });

                    string item_02_title = Localization.Translate("IDS_BUTTON_SELL_ALL");
                    m_data.GetSellPrice(countable, out amount, out currency);
                    popup.AddButton(item_02_title, "+" + amount, currency, true, () =>
                            {
                                popup.Dismiss();
                                SellAll();
                            });
                }
            }
            if (m_data.IsUsable())
            {
                string title = Localization.Translate("IDS_BUTTON_USE");
                // The use button is added for every usable item and takes CanUse as its flag,
                // while the sell buttons always get true.
                popup.AddButton(title, m_data.CanUse(), () =>
                        {
                            popup.Dismiss();
                            Use();
                        });
            }
            // The sheet is sized only after all buttons are added, then placed against the cell's
            // action button.
            popup.AutoSize();
            popup.SetPosition(m_itemCell.Script.GetActionButtonAbsoluteRect());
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
        /// Each click creates a new action-sheet popup and fills it with the provider's details.
        /// </summary>
        protected virtual void ShowDetails()
        {
            var detailsPopup = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
            SetupDetailsSheet(detailsPopup);
        }
    }
}
