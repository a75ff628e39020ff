using System;
using iGUI;
using SocialFishing;
using SocialFishing.StoreKit;
using log4net;

/// <summary>
/// What the management scene does when the player lacks a resource: tells so and leads to where
/// it can be had (the buy-money popup for shiners, the shop's resources for coins, its consumables for energy). With
/// isGoingToReffil the player has already chosen to refill, so no question is asked; the
/// callback runs before the shop opens.
/// </summary>
public class ResourceSpendController : GameObjectSceneSingleton<ResourceSpendController>
{
    private static ILog LOG = LogManager.GetLogger(typeof(ResourceSpendController));

    /// <summary>
    /// True when the energy can be spent (enough of it, or an unlimited period running);
    /// otherwise offers to refill and returns false.
    /// </summary>
    public bool CheckCanSpendEnergy(int amount)
    {
        UserProfileManager manager = UserProfileManager.GetInstance();
        manager.Resource.IsEnergyAtMax(); // applies the regeneration due
        if (manager.Resource.GetSecondsTillEnergyUnlimEnds() > 0 || manager.GetProfile().Profile.Energy.Current >= amount)
        {
            return true;
        }
        Handle("IDS_NO_ENOUGH_ENERGY", false, null, gui => gui.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowConsumables());
        return false;
    }

    public void HandleNotEnoughMoney(bool isGoingToReffil, Action refillStarted = null)
    {
        Handle("IDS_NO_ENOUGH_MONEY", isGoingToReffil, refillStarted, ShowBuyMoney);
    }

    public void HandleNotEnoughCoins(bool isGoingToReffil, Action refillStarted = null)
    {
        Handle("IDS_NO_ENOUGH_COINS", isGoingToReffil, refillStarted, gui => gui.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories).ShowResources());
    }

    private void Handle(string messageKey, bool isGoingToReffil, Action refillStarted, Action<ManagementGUIDirector> showPage)
    {
        LOG.Info("Not enough: " + messageKey + ", going to refill: " + isGoingToReffil);
        ManagementGUIDirector guiDirector = GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector;
        Action refill = () =>
        {
            if (refillStarted != null)
            {
                refillStarted();
            }
            showPage(guiDirector);
        };
        if (isGoingToReffil)
        {
            refill();
        }
        else
        {
            guiDirector.Messages.ShowYesNoAlert(Localization.Translate(messageKey), refill, null);
        }
    }

    /// <summary>
    /// The shiners shop: the store's products for real money (InAppPurchaseManager), closed by its cross.
    /// </summary>
    private static void ShowBuyMoney(ManagementGUIDirector guiDirector)
    {
        iGUISmartPrefab_BuyMoneyPopup popup = SmartPrefab<iGUISmartPrefab_BuyMoneyPopup>.Create(guiDirector.GetContainerToDisplay()).Script;
        popup.Dismissed += dialog => { guiDirector.HideDialog(dialog); dialog.GetRootElement().RemoveFromParent(); };
        guiDirector.ShowPopup(popup);
        InAppPurchaseManager.GetInstance().FillBuyMoneyPopup(popup, status => LOG.Info("Purchase ended: " + status));
    }
}
