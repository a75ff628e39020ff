/*
 * Shop cell for a rod entry. Buying calls the inventory's BuyItem with the item alone, without a
 * count, and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class RodShopCellController : ShopItemCellController<Catalog.Rod>
    {
        public RodShopCellController(Catalog.Rod rod)
            : base(rod, new RodDataProvider(rod))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
