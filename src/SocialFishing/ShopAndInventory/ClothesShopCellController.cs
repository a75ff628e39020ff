/*
 * Shop cell for a clothing entry. Buying calls the inventory's BuyItem with the item alone and
 * then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class ClothesShopCellController : ShopItemCellController<Catalog.Cloth>
    {
        public ClothesShopCellController(Catalog.Cloth clothes)
            : base(clothes, new ClothesDataProvider(clothes))
        {
        }

        protected override void Buy()
        {
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.BuyItem(m_itemData);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }

        /// <summary>
        /// The base class checks these property-item locks before any other check, and the first
        /// lock's short text becomes the red button label.
        /// </summary>
        protected override AdditionalLockReason[] GetAdditionalLockReasons()
        {
            return ShopAndInventoryHelper.GetAdditionalLocksForPropertyItem(m_itemData);
        }
    }
}
