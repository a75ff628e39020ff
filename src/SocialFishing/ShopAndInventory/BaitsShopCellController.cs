/*
 * Shop cell for a bait entry that shows its pack size. Buying calls the inventory's BuyItem with a
 * count of 1 and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class BaitsShopCellController : ShopItemCellController<Catalog.Baits>
    {
        public BaitsShopCellController(Catalog.Baits baits)
            : base(baits, new BaitsDataProvider(baits, true))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData, 1);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
