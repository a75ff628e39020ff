using System;
using SocialFishing;
using log4net;

/// <summary>
/// What the management scene does when the player lacks a resource: tells so and leads to where
/// it can be had (the shop's resources for coins and shiners, its consumables for energy). With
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
        Handle("IDS_NO_ENOUGH_ENERGY", false, null, shop => shop.ShowConsumables());
        return false;
    }

    public void HandleNotEnoughMoney(bool isGoingToReffil, Action refillStarted = null)
    {
        Handle("IDS_NO_ENOUGH_MONEY", isGoingToReffil, refillStarted, shop => shop.ShowResources());
    }

    public void HandleNotEnoughCoins(bool isGoingToReffil, Action refillStarted = null)
    {
        Handle("IDS_NO_ENOUGH_COINS", isGoingToReffil, refillStarted, shop => shop.ShowResources());
    }

    private void Handle(string messageKey, bool isGoingToReffil, Action refillStarted, Action<iGUISmartPrefab_ShopPopup> showPage)
    {
        LOG.Info("Not enough: " + messageKey + ", going to refill: " + isGoingToReffil);
        ManagementGUIDirector guiDirector = GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector;
        Action refill = () =>
        {
            if (refillStarted != null)
            {
                refillStarted();
            }
            showPage(guiDirector.ShowShop(iGUISmartPrefab_ShopPopup.AllCategories));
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
}
