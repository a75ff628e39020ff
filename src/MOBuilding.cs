using System.Collections.Generic;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Management;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// A building standing in a slot of the site, with a feature for each of its abilities that
/// produce (coins, baits, records). A click on a records building opens its table; on the player's
/// own site a click gathers what is ready, or shows the time left.
/// </summary>
public class MOBuilding : MonoBehaviour
{
    private MOSite m_site;
    private List<BaseBuildingFeature> m_features = new List<BaseBuildingFeature>();
    private RecordsBuildingFeature m_records;

    public UPBuilding BuildingState { get; private set; }

    public Building BuildingInfo
    {
        get { return BuildingState.Type; }
    }

    public MOBuildingSlot SlotObject { get; private set; }

    public bool VisitorMode
    {
        get { return m_site.VisitorMode; }
    }

    public static MOBuilding Create(MOSite site, UPBuilding state, MOBuildingSlot slot)
    {
        MOBuilding building = site.AddObject<MOBuilding>("building_" + slot.SiteName);
        building.m_site = site;
        building.BuildingState = state;
        building.SlotObject = slot;
        foreach (object ability in state.Type.Abilities)
        {
            if (ability is CoinsIncome)
                building.m_features.Add(new CoinsIncomeBuildingFeature(building, site.SiteView));
            else if (ability is BaitGeneration)
                building.m_features.Add(new BaitGenerationBuildingFeature(building, site.SiteView));
            else if (ability is RecordsUnlock)
                building.m_features.Add(building.m_records = new RecordsBuildingFeature(building));
        }
        building.GetComponent<iGUIButton>().clickCallback = building.OnClick;
        building.Update();
        return building;
    }

    /// <summary>
    /// Where the building stands, for the texts and timers shown over it.
    /// </summary>
    public Vector3 GetBoundsCenter()
    {
        return transform.position;
    }

    private void Update()
    {
        string text = BuildingInfo.XmlModel.Name;
        foreach (BaseBuildingFeature feature in m_features)
        {
            feature.Update();
            ITimedFeature timed = feature as ITimedFeature;
            if (timed != null)
                text += " " + (timed.Timer.IsReady ? Localization.Translate("IDS_SITE_BUILDING_READY") : timed.Timer.TimeLeft.ToString(@"hh\:mm\:ss"));
        }
        GetComponent<iGUIButton>().label.text = text;
    }

    private void OnClick(iGUIElement caller)
    {
        if (!m_site.TakesClick())
        {
            return;
        }
        if (m_records != null)
        {
            m_site.GUIDirector.ShowRecords(this, m_records);
            return;
        }
        if (VisitorMode)
        {
            // A visitor helps the friend in the building, as often a day as the friend allows.
            UPFriend friend = UserProfileManager.GetInstance().Friends.GetFriendById(FriendVisitingManager.GetInstance().FriendUser.UserId);
            if (friend != null && !FriendsManager.GetInstance().HelpFriend(friend))
                m_site.GUIDirector.Messages.ShowAlert(Localization.Translate("IDS_HELP_LIMIT"));
            return;
        }
        foreach (BaseBuildingFeature feature in m_features)
        {
            feature.Update();
            ITimerProperties timer = ((ITimedFeature)feature).Timer;
            if (timer.IsReady)
                ((IResourceGenerationFeature)feature).GatherResources();
            else
                m_site.SiteView.CreateTimerLabel(GetBoundsCenter(), timer.TimeTotal - timer.TimeLeft, timer.TimeTotal, false);
        }
    }
}
