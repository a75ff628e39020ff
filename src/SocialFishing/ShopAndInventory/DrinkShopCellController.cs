/*
 * Shop cell for a drink entry. Buying calls the inventory's BuyItem with a count of 1 and then
 * plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class DrinkShopCellController : ShopItemCellController<Catalog.Drink>
    {
        public DrinkShopCellController(Catalog.Drink drink)
            : base(drink, new DrinkDataProvider(drink))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData, 1);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
