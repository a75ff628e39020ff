namespace SocialFishing.ShopAndInventory
{
    /// <summary>
    /// Controls one cell of the shop or the inventory: fills the cell and its details sheet.
    /// </summary>
    public interface IItemCellController
    {
        /// <summary>
        /// The item the cell shows.
        /// </summary>
        object GetData();

        void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell);

        void SetupDetailsSheet(iGUI.SmartPrefab<iGUISmartPrefab_ActionSheet> actionSheet);
    }
}
