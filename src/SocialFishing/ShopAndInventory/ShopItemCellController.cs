/*
 * Drives a shop cell for one item. It draws the name, params, image and icon from a data provider,
 * then decides whether the buy button is green or red. SetupItemCell keeps the cell, which later
 * positions the details and locked sheets, so it must run first. A green button calls Buy, which
 * subclasses override. A red button calls Locked, which opens a sheet with the lock reasons and
 * the price and passes callbacks that raise NotEnoughMoney or NotEnoughCoins to the sheet helper.
 */
using System;

namespace SocialFishing.ShopAndInventory
{
    public class ShopItemCellController<T> : IItemCellController, IShopItemCellController
    {
        protected T m_itemData;
        /// <summary>
        /// Any provider works here; ResourcePack, for example, passes itself.
        /// </summary>
        IItemCellDataProvider m_dataProvider;

        public event Action NotEnoughMoney;
        public event Action NotEnoughCoins;

        iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> m_itemCell;

        public ShopItemCellController(T itemData, IItemCellDataProvider itemCellDataProvider)
        {
            m_itemData = itemData;
            m_dataProvider = itemCellDataProvider;
        }

        public object GetData()
        {
            return m_itemData;
        }

        public void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
        {
            m_itemCell = itemCell;
            itemCell.Script.SetItemName(m_dataProvider.GetName());
            itemCell.Script.SetItemParams(m_dataProvider.GetParams());
            Catalog.XMLModel.Asset asset = m_dataProvider.GetImageAsset();
            if (asset != null)
            {
                itemCell.Script.SetItemImage(asset);
            }
            else
            {
                itemCell.Script.SetItemImage(m_dataProvider.GetImageTexture());
            }
            if (m_dataProvider.DisplayCaviar())
            {
                itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.Roe);
            }
            else
            {
                itemCell.Script.SetIcon(iGUISmartPrefab_ItemObject.ItemIcon.None);
            }

            bool buttonLocked = false;
            string lockedTitle = null;

            int amount;
            iGUI.Currency currency;
            // The cost is read up front because both the money check and the price button need it.
            m_dataProvider.GetCost(out amount, out currency);

            // The checks run in a fixed order, and the first one that locks wins: extra lock
            // reasons, then unlock conditions, then money.
            if (!buttonLocked)
            {
                var additionalLocks = GetAdditionalLockReasons();
                if (additionalLocks != null && additionalLocks.Length > 0)
                {
                    buttonLocked = true;
                    // Only the first reason labels the button, while the locked sheet later
                    // receives the full array.
                    lockedTitle = additionalLocks[0].ShortDescription;
                }
            }

            if (!buttonLocked)
            {
                var conditions = m_dataProvider.GetUnlockConditions();
                var unlockConditionCheck = ShopAndInventoryHelper.CheckUnlockConditionVariantsNullable(conditions);
                // A null check result counts as no condition lock.
                if (unlockConditionCheck != null && !unlockConditionCheck.Result)
                {
                    buttonLocked = true;
                    lockedTitle = ShopAndInventoryHelper.GetLockedButtonTitle(unlockConditionCheck);
                }
            }

            if (!buttonLocked)
            {
                var haveEnoughMoneyOrCoins = GameObjectGameSingleton<UserProfileManager>.GetInstance().Resource.HaveEnoughMoneyOrCoins(amount, currency);
                if (!haveEnoughMoneyOrCoins)
                {
                    buttonLocked = true;
                    // A null title makes the red button show the price instead of a text, so a
                    // lack of funds is shown differently from the other locks.
                    lockedTitle = null;
                }
            }

            if (buttonLocked)
            {
                itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Red);
                if (lockedTitle == null)
                {
                    itemCell.Script.SetButton(iGUISmartPrefab_ItemObject.ButtonColor.Red, amount, currency, Locked);
                }
                else
                {
                    itemCell.Script.SetButton(iGUISmartPrefab_ItemObject.ButtonColor.Red, lockedTitle, Locked);
                }
            }
            else
            {
                itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Green);
                // Only an unlocked cell wires Buy; every locked variant wires Locked instead.
                itemCell.Script.SetButton(iGUISmartPrefab_ItemObject.ButtonColor.Green, amount, currency, Buy);
            }

            itemCell.Script.SetItemClickAction(ShowDetails);
        }

        public void SetupDetailsSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            // Reads m_itemCell, so SetupItemCell must have run on this controller first.
            ShopAndInventoryHelper.FillActionSheetWithDetailsAndShow(actionSheet.Script, m_dataProvider.GetDetails(), m_itemCell.Script.GetItemButtonAbsoluteRect());
        }

        public void SetupLockedSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet)
        {
            int amount;
            iGUI.Currency currency;
            m_dataProvider.GetCost(out amount, out currency);

            // The extra lock reasons and unlock conditions are queried again here rather than kept
            // from SetupItemCell.
            ShopAndInventoryHelper.FillActionSheetForBuyableEntity(
                    actionSheet.Script,
                    GetAdditionalLockReasons(),
                    m_dataProvider.GetUnlockConditions(),
                    amount,
                    currency,
                    OnNotEnoughMoney,
                    OnNotEnoughCoins
                    );

            actionSheet.Script.AutoSize();
            actionSheet.Script.SetPosition(m_itemCell.Script.GetActionButtonAbsoluteRect());
        }

        /// <summary>
        /// By default there is no extra lock. Subclasses return reasons to lock the cell ahead of
        /// the condition and money checks.
        /// </summary>
        protected virtual AdditionalLockReason[] GetAdditionalLockReasons()
        {
            return null;
        }

        protected virtual void Buy()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each click on a red button creates a fresh action-sheet popup.
        /// </summary>
        protected virtual void Locked()
        {
            var lockedPopup = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
            SetupLockedSheet(lockedPopup);
        }

        protected virtual void ShowDetails()
        {
            var detailsPopup = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
            SetupDetailsSheet(detailsPopup);
        }

        /// <summary>
        /// Both event raisers skip the call when nothing is subscribed, so a null delegate is never
        /// invoked.
        /// </summary>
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

    }
}
