/*
 * Cell for a loot entry that draws only the entry's image on a yellow background. It sets no name,
 * button or click action.
 */
namespace SocialFishing.ShopAndInventory
{
    public class LootCellController : CellControllerBase<Catalog.Loot>
    {
        public LootCellController(Catalog.Loot loot)
            : base(loot)
        {
        }

        public override void SetupItemCell(iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> itemCell)
        {
            itemCell.Script.SetItemImage(m_data.XmlModel.Image);
            itemCell.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Yellow);
        }
    }
}
