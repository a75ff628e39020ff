/*
 * Shop cell for a support entry that is locked by the property-item helper's reasons before any
 * other check. Buying calls the inventory's BuyItem with the item alone and then plays the buy
 * sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class SupportShopCellController : ShopItemCellController<Catalog.Support>
    {
        public SupportShopCellController(Catalog.Support support)
            : base(support, new SupportDataProvider(support))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }

        protected override AdditionalLockReason[] GetAdditionalLockReasons()
        {
            return ShopAndInventoryHelper.GetAdditionalLocksForPropertyItem(m_itemData);
        }
    }
}
