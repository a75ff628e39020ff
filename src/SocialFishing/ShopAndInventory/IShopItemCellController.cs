using System;

namespace SocialFishing.ShopAndInventory
{
    /// <summary>
    /// A shop cell tells when the player lacks the shiners or coins to buy its item.
    /// </summary>
    public interface IShopItemCellController
    {
        event Action NotEnoughMoney;
        event Action NotEnoughCoins;
    }
}
