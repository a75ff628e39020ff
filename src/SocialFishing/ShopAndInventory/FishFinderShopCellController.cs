/*
 * Shop cell for a fish finder entry. Buying calls the inventory's BuyItem with the item alone,
 * without a count, and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class FishFinderShopCellController : ShopItemCellController<Catalog.FishFinder>
    {
        public FishFinderShopCellController(Catalog.FishFinder fishFinder)
            : base(fishFinder, new FishFinderDataProvider(fishFinder))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
