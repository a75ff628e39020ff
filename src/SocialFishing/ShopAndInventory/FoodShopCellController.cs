/*
 * Shop cell for a food entry. Buying calls the inventory's BuyItem with a count of 1 and then
 * plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class FoodShopCellController : ShopItemCellController<Catalog.Food>
    {
        public FoodShopCellController(Catalog.Food food)
            : base(food, new FoodDataProvider(food))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData, 1);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
