/*
 * Every button click is routed through Raise, which calls the matching event and then plays the
 * click sound. The two mode methods set which buttons are enabled. m_fishingMode gates the fish
 * finder, so SetFishFinderTurnedOn can show it only in fishing mode. The readout shows at most one
 * of the fish image and the loot image.
 */
using System;
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

/// <summary>
/// Bottom tools panel shared by the management screen and the fishing screen: return, inventory,
/// shop and main menu buttons, plus the fish finder readout (fishing mode only).
/// </summary>
public class iGUISmartPrefab_ToolsPanel : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer toolsPanel;
    [HideInInspector]
    public iGUIContainer basePanel;
    [HideInInspector]
    public iGUIButton returnButton;
    [HideInInspector]
    public iGUIButton inventoryButton;
    [HideInInspector]
    public iGUIButton shopButton;
    [HideInInspector]
    public iGUIButton mainMenuButton;
    [HideInInspector]
    public iGUIButton worldMapButton;
    [HideInInspector]
    public iGUIButton globalTournamentsButton;
    [HideInInspector]
    public iGUIImage manipulateModeImage;
    [HideInInspector]
    public iGUIContainer fishFinderPanel;
    [HideInInspector]
    public iGUIProgressBar fishFinderEnergyPB;
    [HideInInspector]
    public iGUIImageProxy fishFinderFishImage;
    [HideInInspector]
    public iGUIImage fishFinderLootImage;

    public event Action ReturnClicked;
    public event Action InventoryClicked;
    public event Action ShopClicked;
    public event Action MainMenuClicked;
    public event Action WorldMapClicked;
    public event Action GlobalTournamentsClicked;

    /// <summary>
    /// Set only by the Switch methods and read only by SetFishFinderTurnedOn.
    /// </summary>
    private bool m_fishingMode;

    protected override void Init()
    {
        // Each lambda reads its event field when clicked, not when wired, so handlers added after
        // Init still run.
        iGUIButtonActionWrapper.WrapButtonClickCallback(returnButton, (caller) => Raise(ReturnClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(inventoryButton, (caller) => Raise(InventoryClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(shopButton, (caller) => Raise(ShopClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(mainMenuButton, (caller) => Raise(MainMenuClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(worldMapButton, (caller) => Raise(WorldMapClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(globalTournamentsButton, (caller) => Raise(GlobalTournamentsClicked));

        // Init starts with placement mode off and the readout empty. No mode is set here, so until
        // a Switch method runs, m_fishingMode is false and the fish finder cannot be turned on.
        SetManipulateModeEnabled(false);
        SetFishFinderVisibleNone();
    }

    /// <summary>
    /// The click sound plays after the listeners.
    /// </summary>
    private void Raise(Action clicked)
    {
        if (clicked != null)
            clicked();
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    #region Modes

    /// <summary>
    /// Fishing: the return button leads back to management and the fish finder may show.
    /// </summary>
    public void SwitchToFishingMode()
    {
        // The world map and tournament buttons are turned off here. The fish finder stays hidden
        // until SetFishFinderTurnedOn(true).
        m_fishingMode = true;
        returnButton.enabled = true;
        worldMapButton.enabled = false;
        globalTournamentsButton.enabled = false;
        fishFinderPanel.enabled = false;
    }

    public void SwitchToManagementMode()
    {
        // This leaves the world map and tournament buttons alone, so they keep whatever state
        // fishing mode gave them.
        m_fishingMode = false;
        returnButton.enabled = false;
        fishFinderPanel.enabled = false;
    }

    public void ShowBasePanel()
    {
        basePanel.enabled = true;
    }

    public void HideBasePanel()
    {
        basePanel.enabled = false;
    }

    /// <summary>
    /// While objects are being placed the panel shows the building-mode mark and the windows
    /// behind the inventory, shop and menu buttons cannot be opened.
    /// </summary>
    public void SetManipulateModeEnabled(bool enabled)
    {
        manipulateModeImage.enabled = enabled;
        inventoryButton.passive = enabled;
        shopButton.passive = enabled;
        mainMenuButton.passive = enabled;
    }

    #endregion

    #region Fish finder

    public void SetFishFinderTurnedOn(bool turnedOn)
    {
        // Turning the finder on outside fishing mode keeps it hidden. Each switch of mode hides it
        // again, so it must be turned on after entering fishing mode.
        fishFinderPanel.enabled = m_fishingMode && turnedOn;
    }

    public void SetFishFinderMaxEnergy(int maxEnergy)
    {
        fishFinderEnergyPB.max = maxEnergy;
    }

    public void SetFishFinderCurrentEnergy(int currentEnergy)
    {
        fishFinderEnergyPB.value = currentEnergy;
    }

    public void SetFishFinderVisibleNone()
    {
        fishFinderFishImage.enabled = false;
        fishFinderLootImage.enabled = false;
    }

    /// <summary>
    /// The loot image is hidden first, so only one image shows. The fish image loads the asset
    /// centred and scaled to fit.
    /// </summary>
    public void SetFishFinderVisibleFish(Asset fishAsset)
    {
        fishFinderLootImage.enabled = false;
        fishFinderFishImage.enabled = true;
        fishFinderFishImage.LoadImageFromAsset(fishAsset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFit);
    }

    public void SetFishFinderVisibleLoot()
    {
        fishFinderFishImage.enabled = false;
        fishFinderLootImage.enabled = true;
    }

    #endregion
}
