/*
 * Lets a building produce baits on a timer and lets the player collect them for energy. The
 * constructor reads the building's bait-generation info and its saved state, then builds a
 * LastTimeTimer with this object as its data source. The timer works from LastTime, which is
 * stored in the building state, and from PeriodSeconds, which is derived from the info. Update
 * advances the timer. GatherResources spends energy, grants experience and baits, resets the timer
 * and shows feedback.
 */
using System;

using IxleNor;

using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using SocialFishing.Common;

namespace SocialFishing.Management
{

public class BaitGenerationBuildingFeature : BaseBuildingFeature, IResourceGenerationFeature, ITimedFeature, LastTimeTimer.IDataSource
{
    public BaitGenerationBuildingFeature(MOBuilding building, SiteViewController siteView): base(building)
    {
        m_baitGenerationInfo = building.BuildingInfo.GetAbility<BaitGeneration>();
        Debug.Assert(m_baitGenerationInfo != null, "Building must have bait generation feature info", 
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);
        
        m_baitGenerationState = building.BuildingState.BaitGenerationProperty;
        Debug.Assert(m_baitGenerationState != null, "Building must have cbait generation feature state", 
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);
       
        m_siteView = siteView;
        Debug.Assert (m_siteView != null, "siteView is null");
        
        // The timer gets this object, so it reads its time values through this object's
        // data-source members.
        m_timer = new LastTimeTimer (this);
    }
    
    public override void Update ()
    {
        m_timer.Update ();
    }
    
    public ITimerProperties Timer {
        get {
            return m_timer;
        }
    }
    
    public bool GatherResources()
    {
        Debug.Assert(!Building.VisitorMode, "Can not gather resources in visitor mode");
        
        // If the player lacks GATHER_FROM_BUILDING_ENERGY_COST energy, nothing changes: the timer
        // is not reset and the method returns false.
        if (GameObjectSceneSingleton<ResourceSpendController>.GetInstance().CheckCanSpendEnergy(GATHER_FROM_BUILDING_ENERGY_COST))
        {
            // Every profile change up to EndUpdate sits between BeginUpdate and EndUpdate. The
            // false branch never opens this bracket.
            GameObjectGameSingleton<UserProfileManager>.GetInstance().BeginUpdate();

            int itemsCount = (int)m_baitGenerationInfo.Amount;
            m_timer.Reset();

            GameObjectGameSingleton<UserProfileManager>.GetInstance().Resource.ChangeEnergy(-GATHER_FROM_BUILDING_ENERGY_COST);
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Resource.AddExperience(GATHER_FROM_BUILDING_EXP);
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.AddItem(m_baitGenerationInfo.GeneratedBaits, itemsCount);
            
            // The text shown above the building is "+", the item count, a space and the bait
            // title, e.g. "+3 " followed by the title for three items.
            String flyingText = String.Format("+{0} {1}", new object[]{ itemsCount, m_baitGenerationInfo.GeneratedBaits.Title });
            m_siteView.CreateFlyingText(Building.GetBoundsCenter(), null, flyingText);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.CollectResources);
            GameEventsManager.SharedInstance.OnBaitsWasCollectedFromBuilding();
            
            GameObjectGameSingleton<UserProfileManager>.GetInstance().EndUpdate();
            return true;
        }
        else
        {
            return false;
        }
    }

    public DateTime LastTime
    {
        get
        {
            return m_baitGenerationState.LastTime;
        }
        set
        {
            m_baitGenerationState.LastTime = value;
        }
    }
    
    public int PeriodSeconds
    {
        get
        {
            // CollectionPeriod is taken as minutes, converted to seconds and truncated: 2.5 gives
            // 150, and 0.01 gives 0.
            return (int)(m_baitGenerationInfo.CollectionPeriod * 60.0f);
        }
    }
    
    /// <summary>
    /// A fixed energy cost and experience reward, applied on each successful gather.
    /// </summary>
    public const int GATHER_FROM_BUILDING_ENERGY_COST = 1;
    public const int GATHER_FROM_BUILDING_EXP = 10;
    
    BaitGeneration m_baitGenerationInfo;
    UPBaitGenerationProperty m_baitGenerationState;
    LastTimeTimer m_timer;
    SiteViewController m_siteView;
}

}
