using System;

using IxleNor;

using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Management
{

/// <summary>
/// Once a period a records building pays its owner the first-place prize for the best result in
/// its table, for energy; the timer keeps its last-collect time in the building's saved records.
/// </summary>
public class RecordsBuildingFeature : BaseBuildingFeature, IResourceGenerationFeature, ITimedFeature, LastTimeTimer.IDataSource
{
    public RecordsBuildingFeature(MOBuilding building): base(building)
    {
        m_recordsInfo = building.BuildingInfo.GetAbility<RecordsUnlock>();
        Debug.Assert(m_recordsInfo != null, "Building must have records feature info",
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);

        m_recordsState = building.BuildingState.RecordsProperty;
        Debug.Assert(m_recordsState != null, "Building must have records feature state",
                     "buildingInfo:{0}, buildingState:{1}", building.BuildingInfo, building.BuildingState);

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
    /// The first-place prize for the best result in the table; null while the table is empty.
    /// </summary>
    public Reward Reward
    {
        get
        {
            UPRecord[] records = m_recordsState.Records.Objects;
            if (records.Length == 0)
            {
                return null;
            }
            return UserProfileRecordsManager.GetRewardForPlace(m_recordsInfo.Prizes, 0, records[0].Result);
        }
    }

    /// <summary>
    /// Returns false, and changes nothing, when the period has not passed, there is no reward or
    /// the player cannot spend the energy.
    /// </summary>
    public bool GatherResources()
    {
        Debug.Assert(!Building.VisitorMode, "Can not gather resources in visitor mode");
        m_timer.Update();
        Reward reward = Reward;
        if (!m_timer.IsReady || reward == null ||
            !GameObjectSceneSingleton<ResourceSpendController>.GetInstance().CheckCanSpendEnergy(ProfileManagerConstants.EnergyCostForGatherResources))
        {
            return false;
        }

        UserProfileManager manager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        manager.BeginUpdate();
        m_timer.Reset();
        manager.Resource.ChangeEnergy(-ProfileManagerConstants.EnergyCostForGatherResources);
        manager.Resource.AddExperience(ProfileManagerConstants.ExperienceGainForGatherResources);
        manager.Inventory.ReceiveReward(reward);
        manager.EndUpdate();
        return true;
    }

    public DateTime LastTime
    {
        get
        {
            return m_recordsState.LastTime;
        }
        set
        {
            m_recordsState.LastTime = value;
        }
    }

    public int PeriodSeconds
    {
        get
        {
            return ProfileManagerConstants.RecordsRewardGenerationPeriodSeconds;
        }
    }

    RecordsUnlock m_recordsInfo;
    UPRecordsProperty m_recordsState;
    LastTimeTimer m_timer;
}

}
