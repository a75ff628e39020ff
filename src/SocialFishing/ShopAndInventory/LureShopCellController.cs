/*
 * Shop cell for a lure entry. Buying calls the inventory's BuyItem with a count of 1 and then
 * plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class LureShopCellController : ShopItemCellController<Catalog.Lure>
    {
        public LureShopCellController(Catalog.Lure lure)
            : base(lure, new LureDataProvider(lure))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData, 1);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
