/*
 * Builds the main management screen from holder slots. Init turns each holder's instance into a
 * typed panel reference and initializes it, fills the resource panels from the user profile, adds
 * a hidden visiting panel, and then hands the finished screen to ManagementLogicDirector. After
 * that, the resources panel is refreshed every frame and on each profile update, while the special
 * resources panel is refreshed only on profile updates. SetBuildingMode and SetGeneralMode share
 * one flag that makes most holders passive and switches the tools panel's manipulate mode, and
 * SetVisitorModeFriendName swaps the resources panel for the visiting panel.
 */
using iGUI;
using SocialFishing;
using SocialFishing.UserProfile;
using UnityEngine;

[AddComponentMenu("Smart/Screen/ManagementScreen")]
public class iGUISmartPrefab_ManagementScreen : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer managementScreen;
    [HideInInspector]
    public iGUIContainer containerSiteView;
    [HideInInspector]
    public iGUISmartObjectHolder toolsPanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder resourcesPanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder friendsPanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder salePanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder specResourcesPanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder questsPanelHolder;
    [HideInInspector]
    public iGUISmartObjectHolder clientsPanelHolder;

    /// <summary>
    /// The exposed panel references are set once in Init and stay null until it runs, so callers
    /// must not use them earlier.
    /// </summary>
    public iGUIContainer MainContainer { get { return managementScreen; } }

    public SmartPrefab<iGUISmartPrefab_QuestsPanel> QuestsPanel { get; private set; }

    public SmartPrefab<iGUISmartPrefab_ClientsPanel> ClientsPanel { get; private set; }

    public SmartPrefab<iGUISmartPrefab_FriendsPanel> FriendsPanel { get; private set; }

    public SmartPrefab<iGUISmartPrefab_SpecResourcesPanel> SpecResourcesPanel { get; private set; }

    public SmartPrefab<iGUISmartPrefab_ToolsPanel> ToolsPanel { get; private set; }

    public SmartPrefab<iGUISmartPrefab_ResourcesPanel> ResourcesPanel { get; private set; }

    public iGUIContainer SiteViewContainer { get; private set; }

    private SmartPrefab<iGUISmartPrefab_VisitingPanel> m_visitingPanel;
    private SmartPrefab<iGUISmartPrefab_SalePanel> m_salePanel;
    private UserProfileManager m_profileManager;

    /// <summary>
    /// This flag is true between SetBuildingMode and the next SetGeneralMode. UpdateMode reads it
    /// to set every holder state in one place.
    /// </summary>
    private bool m_buildingModeEnabled;

    protected override void Init()
    {
        // The profile manager is cached first because the update methods called later in Init read
        // it.
        m_profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();

        // create tools panel
        ToolsPanel = SmartPrefab<iGUISmartPrefab_ToolsPanel>.CreateReferenceFromElement(toolsPanelHolder.GetInstance());
        // Each panel is initialized right after its reference is made. The tools panel must exist
        // before SetGeneralMode runs at the end of Init, because UpdateMode calls into it.
        ToolsPanel.Script.InitSmartObject();
        ToolsPanel.Script.SwitchToManagementMode();

        // create resources panel
        ResourcesPanel = SmartPrefab<iGUISmartPrefab_ResourcesPanel>.CreateReferenceFromElement(resourcesPanelHolder.GetInstance());
        ResourcesPanel.Script.InitSmartObject();

        // create sale panel
        m_salePanel = SmartPrefab<iGUISmartPrefab_SalePanel>.CreateReferenceFromElement(salePanelHolder.GetInstance());
        m_salePanel.Script.InitSmartObject();
        // The sale panel starts disabled, and nothing in this class enables it again.
        m_salePanel.GuiElement.enabled = false;

        QuestsPanel = SmartPrefab<iGUISmartPrefab_QuestsPanel>.CreateReferenceFromElement(questsPanelHolder.GetInstance());
        QuestsPanel.Script.InitSmartObject();

        // Hack for Amazon DevicesTM
        if (AndroidNativeApp.Shared().IsAmazonDevice())
        {
            RectOffset clientsPanelMargin = new RectOffset();
            // The top margin scales with the screen, so a scale of 2 gives a margin of 100. The
            // margin is set on the holder's instance before the clients panel reference is built
            // from that same instance.
            clientsPanelMargin.top = (int)(50f * ScreenProperties.Scale());
            clientsPanelHolder.GetInstance().setMargin(clientsPanelMargin);
        }

        ClientsPanel = SmartPrefab<iGUISmartPrefab_ClientsPanel>.CreateReferenceFromElement(clientsPanelHolder.GetInstance());
        ClientsPanel.Script.InitSmartObject();

        FriendsPanel = SmartPrefab<iGUISmartPrefab_FriendsPanel>.CreateReferenceFromElement(friendsPanelHolder.GetInstance());
        FriendsPanel.Script.InitSmartObject();

        SpecResourcesPanel = SmartPrefab<iGUISmartPrefab_SpecResourcesPanel>.CreateReferenceFromElement(specResourcesPanelHolder.GetInstance());
        SpecResourcesPanel.Script.InitSmartObject();
        SiteViewContainer = containerSiteView;

        // Both refreshes return early while the profile manager is not initialized. In that case
        // the panels stay unfilled until the next profile update or, for the resources panel, a
        // later frame.
        UpdateResourcesPanel();
        UpdateSpecResourcesPanel();

        m_visitingPanel = SmartPrefab<iGUISmartPrefab_VisitingPanel>.Create(managementScreen);
        // The visiting panel is created as a child of the screen itself and given order 10. It
        // stays hidden until SetVisitorModeFriendName shows it.
        m_visitingPanel.GuiElement.setOrder(10);
        m_visitingPanel.Script.Hide();

        // This subscription on the shared events manager is removed in OnDestroy. Without that,
        // profile updates would keep calling into a destroyed screen.
        GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;

        // Force to UI states.
        SetGeneralMode();

        // At the very beginning we ask director to do required layout updates and ect.
        GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().OnManagementScreenCreated(this);
    }

    private void Update()
    {
        // Refreshing every frame re-reads the energy and stamina timer seconds continuously, not
        // only when the profile changes.
        UpdateResourcesPanel();
    }

    private void OnDestroy()
    {
        GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
    }

    private void UserProfileWasUpdated(UPProfile profile)
    {
        UpdateResourcesPanel();
        UpdateSpecResourcesPanel();
    }

    private void UpdateResourcesPanel()
    {
        if (!m_profileManager.IsInitialized())
        {
            return;
        }

        var profile = m_profileManager.GetProfile().Profile;

        ResourcesPanel.Script.SetCoins(profile.Coins);
        ResourcesPanel.Script.SetMoney(profile.Money);
        ResourcesPanel.Script.SetEnergy((int)profile.Energy.Current);
        ResourcesPanel.Script.SetMaxEnergy(m_profileManager.Resource.GetMaxEnergy());
        // While an unlimited-energy period is running, its remaining seconds are shown instead of
        // the time until the next energy increase. Stamina below follows the same rule.
        if (m_profileManager.Resource.GetSecondsTillEnergyUnlimEnds() > 0)
        {
            ResourcesPanel.Script.SetSecondsTillEnergyUnlimEnds(m_profileManager.Resource.GetSecondsTillEnergyUnlimEnds());
        }
        else
        {
            ResourcesPanel.Script.SetSecondsTillEnergyIncrease(m_profileManager.Resource.GetSecondsTillEnergyIncrease());
        }

        ResourcesPanel.Script.SetStamina((int)profile.Stamina.Current);
        ResourcesPanel.Script.SetMaxStamina(m_profileManager.Resource.GetMaxStamina());
        if (m_profileManager.Resource.GetSecondsTillStaminaUnlimEnds() > 0)
        {
            ResourcesPanel.Script.SetSecondsTillStaminaUnlimEnds(m_profileManager.Resource.GetSecondsTillStaminaUnlimEnds());
        }
        else
        {
            ResourcesPanel.Script.SetSecondsTillStaminaIncrease(m_profileManager.Resource.GetSecondsTillStaminaIncrease());
        }

        ResourcesPanel.Script.SetLevel(profile.Level);
        ResourcesPanel.Script.SetExperience(profile.Experience);
        ResourcesPanel.Script.SetExpToNextLevel(m_profileManager.Resource.GetExperienceToNextLevel());

        // The visitors part of the resources panel is hidden again on every refresh.
        ResourcesPanel.Script.HideVisitorsPanel();
    }

    private void UpdateSpecResourcesPanel()
    {
        if (!m_profileManager.IsInitialized())
        {
            return;
        }

        var profile = m_profileManager.GetProfile().Profile;

        SpecResourcesPanel.Script.SetReputation(profile.Reputation);
        SpecResourcesPanel.Script.SetAttraction(profile.Attraction);
        // The minimum value of the current attraction level is fetched once and used both as the
        // lower bound and to pick the level picture.
        int attractionLevelMinValue = GameObjectGameSingleton<UserProfileManager>.GetInstance().Clients.GetAttractionLevelMinValue();
        SpecResourcesPanel.Script.SetAttractionLevel(
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Clients.GetAttractionLevel(),
            attractionLevelMinValue,
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Clients.GetAttractionLevelMaxValue(),
            GameObjectGameSingleton<UserProfileManager>.GetInstance().Clients.GetAttractionLevelPicture(attractionLevelMinValue));
    }

    public void SetBuildingMode()
    {
        m_buildingModeEnabled = true;
        UpdateMode();
    }

    public void SetGeneralMode()
    {
        m_buildingModeEnabled = false;
        UpdateMode();
    }

    private void UpdateMode()
    {
        // In building mode every listed holder turns passive, but the tools panel holder is left
        // alone; the tools panel instead switches into manipulate mode.
        resourcesPanelHolder.passive = m_buildingModeEnabled;
        friendsPanelHolder.passive = m_buildingModeEnabled;
        salePanelHolder.passive = m_buildingModeEnabled;
        specResourcesPanelHolder.passive = m_buildingModeEnabled;
        questsPanelHolder.passive = m_buildingModeEnabled;
        clientsPanelHolder.passive = m_buildingModeEnabled;

        ToolsPanel.Script.SetManipulateModeEnabled(m_buildingModeEnabled);
    }

    public void SetVisitorModeFriendName(bool enabled, string friendName)
    {
        // Entering visitor mode hides the resources panel and shows the host's name in the
        // visiting panel, and leaving it reverses this. friendName is ignored when enabled is
        // false.
        if (enabled)
        {
            ResourcesPanel.Script.Hide();
            m_visitingPanel.Script.Show();
            m_visitingPanel.Script.SetHostName(friendName);
        }
        else
        {
            m_visitingPanel.Script.Hide();
            ResourcesPanel.Script.Show();
        }
    }
}
