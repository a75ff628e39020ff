/*
 * Shop cell for a transport entry that is locked by the property-item helper's reasons before any
 * other check. Buying calls the inventory's BuyItem with the item alone and then plays the buy
 * sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class TransportShopCellController : ShopItemCellController<Catalog.Transport>
    {
        public TransportShopCellController(Catalog.Transport transport)
            : base(transport, new TransportDataProvider(transport))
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
