/*
 * Shop cell for a fish species entry. Buying calls the inventory's BuyItem with the species alone,
 * without a count, and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class FishStockShopCellController : ShopItemCellController<Catalog.FishSpecies>
    {
        public FishStockShopCellController(Catalog.FishSpecies fishSpecies)
            : base(fishSpecies, new FishStockDataProvider(fishSpecies))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
