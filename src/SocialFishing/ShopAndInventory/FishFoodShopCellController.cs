/*
 * Shop cell for a fish food entry. Buying calls the inventory's BuyItem with a count of 1 and then
 * plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class FishFoodShopCellController : ShopItemCellController<Catalog.FishFood>
    {
        public FishFoodShopCellController(Catalog.FishFood fishFood)
            : base(fishFood, new FishFoodDataProvider(fishFood))
        {

        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData, 1);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
