/*
 * Shop cell for a reel-and-line entry. Buying calls the inventory's BuyItem with the item alone,
 * without a count, and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class ReelAndLineShopCellController : ShopItemCellController<Catalog.ReelAndLine>
    {
        public ReelAndLineShopCellController(Catalog.ReelAndLine reelAndLine)
            : base(reelAndLine, new ReelAndLineDataProvider(reelAndLine))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
