/*
 * Shop cell for a resource pack that acts as its own data provider. Buying calls the pack's own
 * Buy instead of the inventory and then plays the buy sound.
 */
namespace SocialFishing.ShopAndInventory
{
    public class ResourcePackShopCellController : ShopItemCellController<ResourcePack>
    {
        public ResourcePackShopCellController(ResourcePack resourcePack)
            : base(resourcePack, resourcePack)
        {
        }

        protected override void Buy()
        {
            m_itemData.Buy();
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        }
    }
}
