/*
 * Building feature that pays coins once per period. A timer keeps the last-collect time in the
 * building's saved state, and Update advances it. When the period has passed and energy allows,
 * GatherResources charges energy, grants experience and credits the coins. It then shows them as
 * flying text, plays a sound and raises MoneyWasCollectedFromBuilding.
 */
using System;

using IxleNor;
using iGUI;

using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Management
{

/// <summary>
/// Lets a building pay coins for energy on a timer, as the bait feature hands out baits; the timer
/// keeps its last-collect time in the building's saved state.
/// </summary>
public class CoinsIncomeBuildingFeature : BaseBuildingFeature, IResourceGenerationFeature, ITimedFeature, LastTimeTimer.IDataSource
{
    /// <summary>
    /// Both the catalog ability and the saved property are required; if either is missing, the
    /// asserts report the building's info and state.
    /// </summary>
    public CoinsIncomeBuildingFeature(MOBuilding building, SiteViewController siteView): base(building)
    {
        m_coinsIncomeInfo = building.BuildingInfo.GetAbility<CoinsIncome>();
        Debug.Assert(m_coinsIncomeInfo != null, "Building must have coins income feature info",
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);

        m_coinsIncomeState = building.BuildingState.CoinsIncomeProperty;
        Debug.Assert(m_coinsIncomeState != null, "Building must have coins income feature state",
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);

        m_siteView = siteView;
        // Created last: the timer takes this feature as its data source and reads LastTime and
        // PeriodSeconds, which use the two fields set above.
        m_timer = new LastTimeTimer(this);
    }

    public override void Update()
    {
        m_timer.Update();
    }

    public ITimerProperties Timer {
        get {
            return m_timer;
        }
    }

    /// <summary>
    /// Returns false, and changes nothing, when the period has not passed or the player cannot
    /// spend the energy.
    /// </summary>
    public bool GatherResources()
    {
        Debug.Assert(!Building.VisitorMode, "Can not gather resources in visitor mode");
        // Refreshed here as well, so readiness reflects the current moment rather than the last
        // frame.
        m_timer.Update();
        if (!m_timer.IsReady ||
            !GameObjectSceneSingleton<ResourceSpendController>.GetInstance().CheckCanSpendEnergy(ProfileManagerConstants.EnergyCostForGatherResources))
        {
            return false;
        }

        UserProfileManager manager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        // All profile changes between BeginUpdate and EndUpdate form one update; the early return
        // above happens before BeginUpdate, so no update is left open.
        manager.BeginUpdate();
        // The cast to int drops any fraction, so an amount of 12.9 gives 12 coins.
        int coins = (int)m_coinsIncomeInfo.IncomeAmount;
        m_timer.Reset();
        manager.Resource.ChangeEnergy(-ProfileManagerConstants.EnergyCostForGatherResources);
        manager.Resource.AddExperience(ProfileManagerConstants.ExperienceGainForGatherResources);
        UserProfileResourcesHelper.AppendCost(manager.GetProfile().Profile, coins, Currency.Coins);
        m_siteView.CreateCurrencyFlyingText(Building.GetBoundsCenter(), Currency.Coins, "+" + coins);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.CollectResources);
        GameEventsManager.SharedInstance.OnMoneyWasCollectedFromBuilding(Building.BuildingInfo, coins);
        manager.EndUpdate();
        return true;
    }

    public DateTime LastTime
    {
        get
        {
            return m_coinsIncomeState.LastTime;
        }
        set
        {
            m_coinsIncomeState.LastTime = value;
        }
    }

    public int PeriodSeconds
    {
        get
        {
            // CollectionPeriod is in minutes.
            return (int)(m_coinsIncomeInfo.CollectionPeriod * 60.0f);
        }
    }

    CoinsIncome m_coinsIncomeInfo;
    UPCoinsIncomeProperty m_coinsIncomeState;
    LastTimeTimer m_timer;
    SiteViewController m_siteView;
}

}
