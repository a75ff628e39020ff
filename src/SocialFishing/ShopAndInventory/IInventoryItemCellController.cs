using System;

namespace SocialFishing.ShopAndInventory
{
    /// <summary>
    /// An inventory cell: its manipulate button opens an action sheet (sell, use, fix...) that
    /// the cell fills, and it tells when the player lacks shiners or coins for an action.
    /// </summary>
    public interface IInventoryItemCellController
    {
        event Action ManipulateClicked;
        event Action NotEnoughMoney;
        event Action NotEnoughCoins;

        void SetupActionSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet);
    }
}
