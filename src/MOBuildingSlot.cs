using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;

/// <summary>
/// A building slot of the site's field (MOLakeBuildingSlot: of a lake), with the building that
/// stands in it. It shows, and takes a click that builds there, only while a building that may
/// stand in it is being placed.
/// </summary>
public class MOBuildingSlot : MonoBehaviour
{
    private MOSite m_site;

    public BuildingSlot SlotInfo { get; private set; }

    public MOBuilding Building { get; set; }

    /// <summary>
    /// The slot's place on the site: the lake's id (or "field") and the slot's index.
    /// </summary>
    public string SiteName { get; private set; }

    public static MOBuildingSlot Create(MOSite site, BuildingSlot slotInfo)
    {
        return Create<MOBuildingSlot>(site, slotInfo, "field");
    }

    protected static T Create<T>(MOSite site, BuildingSlot slotInfo, string mapName) where T : MOBuildingSlot
    {
        string siteName = mapName + "_" + slotInfo.XmlModel.Index;
        T slot = site.AddObject<T>("slot_" + siteName);
        slot.m_site = site;
        slot.SlotInfo = slotInfo;
        slot.SiteName = siteName;
        iGUIButton button = slot.GetComponent<iGUIButton>();
        button.label.text = Localization.Translate("IDS_SITE_FREE_SLOT");
        button.clickCallback = slot.OnClick;
        return slot;
    }

    public void SetAvailable(bool available)
    {
        GetComponent<iGUIButton>().enabled = available;
    }

    private void OnClick(iGUIElement caller)
    {
        if (m_site.SiteView.HandlesClicksOnGUIElements && m_site.PlacingBuilding != null)
        {
            m_site.PlaceBuilding(this);
        }
    }
}
