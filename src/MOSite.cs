using System.Collections.Generic;
using System.Linq;
using iGUI;
using log4net;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.FBDialogs;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// The site of the shown fishery under the site view: a MOLake for each catalog lake with its
/// building slots, the field's slots, and a MOBuilding on each occupied slot. It is built again
/// whenever the profile changes. In owner mode it also places a building chosen in the shop: while
/// placing, the free slots that suit the building take the click; any other site click ends it.
/// </summary>
public class MOSite : MonoBehaviour
{
    static ILog LOG = LogManager.GetLogger(typeof(MOSite));

    private iGUIContainer m_container;
    private List<GameObject> m_objects = new List<GameObject>();
    private List<MOBuildingSlot> m_slots = new List<MOBuildingSlot>();

    public SiteViewController SiteView { get; private set; }

    public bool VisitorMode { get; private set; }

    /// <summary>
    /// The building chosen in the shop that waits for a slot; null when not placing.
    /// </summary>
    public Building PlacingBuilding { get; private set; }

    /// <summary>
    /// The profile the site shows: the visited friend's in visitor mode, else the player's.
    /// </summary>
    public UPProfile Profile
    {
        get
        {
            return VisitorMode ? FriendVisitingManager.GetInstance().FriendProfile : UserProfileManager.GetInstance().GetProfile().Profile;
        }
    }

    public ManagementGUIDirector GUIDirector
    {
        get { return GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector; }
    }

    /// <summary>
    /// Breeding and removing whose time ran out finish here, before the frame's screens read the lakes.
    /// </summary>
    private void Update()
    {
        if (!VisitorMode)
            UserProfileManager.GetInstance().Lakes.FinishElapsedProcesses();
    }

    public static MOSite Create(SiteViewController siteView, iGUIContainer container, bool visitorMode)
    {
        MOSite site = container.gameObject.AddComponent<MOSite>();
        site.SiteView = siteView;
        site.m_container = container;
        site.VisitorMode = visitorMode;
        site.Build();
        GameEventsManager.SharedInstance.UserProfileWasUpdated += site.HandleProfileUpdated;
        if (!visitorMode)
        {
            GameEventsManager.SharedInstance.LakeWasBought += site.HandleLakeWasBought;
            GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted += site.HandleCollectionCompleted;
        }
        GameEventsManager.SharedInstance.OnSiteViewOpened();
        return site;
    }

    private void OnDestroy()
    {
        GameEventsManager.SharedInstance.UserProfileWasUpdated -= HandleProfileUpdated;
        GameEventsManager.SharedInstance.LakeWasBought -= HandleLakeWasBought;
        GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted -= HandleCollectionCompleted;
    }

    #region Building the site

    private void Build()
    {
        foreach (GameObject item in m_objects)
        {
            Destroy(item);
        }
        m_objects.Clear();
        m_slots.Clear();

        UPProfile profile = Profile;
        AddSlots(profile.Field, CatalogManager.Shared.PlayerSiteManager.FieldMap, null);
        foreach (Lake lake in CatalogManager.Shared.PlayerSiteManager.GetAllLakes())
        {
            MOLake lakeObject = MOLake.Create(this, lake);
            UPLake lakeState = lakeObject.LakeState;
            if (lakeState != null)
            {
                AddSlots(lakeState, lake, lakeObject);
            }
        }
        UpdateSlots();
    }

    /// <summary>
    /// A slot object for each slot of the map, and a building object on each occupied one.
    /// </summary>
    private void AddSlots(UPBaseMap mapState, BaseMap map, MOLake lake)
    {
        foreach (BuildingSlot slotInfo in map.GetAllBuildingSlots())
        {
            MOBuildingSlot slot = lake != null ? MOLakeBuildingSlot.Create(this, slotInfo, lake) : MOBuildingSlot.Create(this, slotInfo);
            m_slots.Add(slot);
            foreach (UPBuilding building in mapState.Buildings.Objects)
            {
                if (building.Slot == slotInfo)
                {
                    slot.Building = MOBuilding.Create(this, building, slot);
                }
            }
        }
    }

    /// <summary>
    /// Slots show only while a building is being placed, and only where it may stand.
    /// </summary>
    private void UpdateSlots()
    {
        UserProfileBuildingsManager buildings = UserProfileManager.GetInstance().Buildings;
        foreach (MOBuildingSlot slot in m_slots)
        {
            slot.SetAvailable(PlacingBuilding != null && slot.Building == null &&
                              PlacingBuilding.BuildingSlotTypes.Contains(slot.SlotInfo.SlotType) && !buildings.IsSlotBlocked(slot.SlotInfo));
        }
    }

    /// <summary>
    /// A site object stands in the site view as a button named after it, which takes its clicks.
    /// </summary>
    public T AddObject<T>(string objectName) where T : MonoBehaviour
    {
        iGUIButton button = m_container.addElement<iGUIButton>(objectName);
        m_objects.Add(button.gameObject);
        return button.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Whether a click on a site object is for the object: the view takes it, and it does not
    /// end the placing of a building.
    /// </summary>
    public bool TakesClick()
    {
        return SiteView.HandlesClicksOnGUIElements && !CancelPlacing();
    }

    private void HandleProfileUpdated(UPProfile profile)
    {
        Build();
    }

    #endregion

    #region Placing a building

    /// <summary>
    /// Called with the shop on each show; the shop is cached, so it is subscribed once.
    /// </summary>
    public void WatchShop(iGUISmartPrefab_ShopPopup shop)
    {
        shop.BuildingSelected -= StartPlacing;
        shop.BuildingSelected += StartPlacing;
    }

    private void StartPlacing(Building building)
    {
        LOG.Info("StartPlacing " + building.XmlModel.id);
        if (!UserProfileManager.GetInstance().Buildings.AreThereValidEmptySlotsForBuilding(building))
        {
            GUIDirector.Messages.ShowAlert(Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_LONG"));
            return;
        }
        GUIDirector.HideShop();
        GUIDirector.SetEditBuildingsMode();
        PlacingBuilding = building;
        UpdateSlots();
    }

    /// <summary>
    /// Ends placing without building; true if a building was being placed.
    /// </summary>
    public bool CancelPlacing()
    {
        if (PlacingBuilding == null)
        {
            return false;
        }
        PlacingBuilding = null;
        GUIDirector.SetGeneralMode();
        UpdateSlots();
        return true;
    }

    /// <summary>
    /// Buys the building being placed into the slot, or sends the player to refill when short.
    /// </summary>
    public void PlaceBuilding(MOBuildingSlot slot)
    {
        Building building = PlacingBuilding;
        CancelPlacing();
        UserProfileManager manager = UserProfileManager.GetInstance();
        int price;
        Currency currency;
        manager.Buildings.GetBuildingBuyPrice(building, out price, out currency);
        if (!manager.Resource.HaveEnoughMoneyOrCoins(price, currency))
        {
            if (currency == Currency.Money)
                GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughMoney(false);
            else
                GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughCoins(false);
            return;
        }
        LOG.Info("PlaceBuilding " + building.XmlModel.id + " at " + slot.name);
        manager.BeginUpdate();
        manager.Buildings.BuyBuilding(building, slot.SlotInfo);
        manager.EndUpdate();
    }

    #endregion

    #region Popups

    private void HandleLakeWasBought(Lake lake)
    {
        GUIDirector.ShowLakeWasBoughtPopup(lake, popup => ShareingHelper.ShareNewLake(lake, popup.Hide, null,
            error => ShareingHelper.HandleErrorWithMessage("ShareNewLake", error, GUIDirector.Messages, null)));
    }

    private void HandleCollectionCompleted(FishSpeciesCollection collection)
    {
        GUIDirector.ShowFishCollectionCompletePopup(collection, popup => ShareingHelper.ShareFishCollection(collection, popup.Hide, null,
            error => ShareingHelper.HandleErrorWithMessage("ShareFishCollection", error, GUIDirector.Messages, null)));
    }

    #endregion
}
