/*
 * Builds and drives the fishing screen UI. The constructor adds a dialogs layer to the root,
 * creates the HUD prefabs on the fishing screen, and picks shop and inventory window layouts by
 * screen size. The SwitchTo methods show and hide panels as a round moves through waiting,
 * casting, waiting for bite, fighting and reviewing. Small screens hide more panels outside the
 * waiting state. Location features and chum rows share vertical slots through m_featuresSoFar.
 * Result popups and menus are created in m_dialogsScreen, and every IDialogDisplay method forwards
 * to m_dialogDisplayImpl.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using iGUI;

using Minigame;

using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Common;


using SocialFishing.Catalog.XMLModel;

namespace iGUI
{
    public class FishingGUIContainer : IDialogDisplay
    {
        /// <summary>
        /// Built from the fishing screen. The shop and inventory windows are handed this
        /// implementation, and the IDialogDisplay members below delegate to it.
        /// </summary>
        private ActiveOnlyDialogDisplayImpl m_dialogDisplayImpl;

        public iGUIRoot m_root;
        public iGUIContainer m_fishingScreen;
        /// <summary>
        /// Created in the constructor under the root. Every popup and window prefab made by the
        /// Show methods is parented here.
        /// </summary>
        public iGUIContainer m_dialogsScreen;

        public SmartPrefab<iGUISmartPrefab_FisheryItemsPanel> fisheryItemsPanel;
        public SmartPrefab<iGUISmartPrefab_FishingBarsPanel> fishingBarsPanel;
        public SmartPrefab<iGUISmartPrefab_ToolsPanel> toolsPanel;
        public SmartPrefab<iGUISmartPrefab_ResourcesPanel> resourcesPanel;
        public SmartPrefab<iGUISmartPrefab_ReelKnobObject> reelKnob;
        public SmartPrefab<iGUISmartPrefab_ButtonStrike> buttonStrike;

		/// <summary>
		/// Stays null until SetTournamentMode(true, ...) first runs. That is why the state switches
		/// null-check it.
		/// </summary>
		public SmartPrefab<iGUISmartPrefab_FishingTournamentPanel> fishingTournamentPanel;

        public SmartPrefab<iGUISmartPrefab_QuestsPanel> questsPanel;

        /// <summary>
        /// Feature rows in the order they were added. A row's index fixes its vertical slot.
        /// </summary>
        public List<SmartPrefab<iGUISmartPrefab_LocationFeatureObject>> m_features = new List<SmartPrefab<iGUISmartPrefab_LocationFeatureObject>>();
        /// <summary>
        /// Stays null until SetChumCount runs. It is rebuilt only when the requested count differs
        /// from the current length.
        /// </summary>
        public SmartPrefab<iGUISmartPrefab_LocationFeatureObject>[] m_chums;
        /// <summary>
        /// Counts the features added so far. Chum rows are placed starting at this slot, so
        /// features added after SetChumCount take slots already used by chums.
        /// </summary>
        int m_featuresSoFar = 0;

        /// <summary>
        /// Both windows are created in the constructor. Small-screen devices pass a small-layout
        /// prefab name, and other devices use the default.
        /// </summary>
        private CachedWindowController<iGUISmartPrefab_ShopPopup> shopWindow;
        private CachedWindowController<iGUISmartPrefab_InventoryPopup> inventoryWindow;

        public FishingGUIContainer(iGUIRoot root, iGUIContainer fishingScreen)
        {
            m_root = root;
            m_fishingScreen = fishingScreen;

            // Added before m_dialogDisplayImpl and the prefabs exist, so later Show methods always
            // have a parent.
            m_dialogsScreen = m_root.addElement<iGUIContainer>();
            m_dialogsScreen.setPositionAndSize(new Rect(0, 0, 1, 1));
            m_dialogsScreen.setOrder(1);

            // Must exist before the window controllers below, which receive it.
            m_dialogDisplayImpl = new ActiveOnlyDialogDisplayImpl(m_fishingScreen);

            // Runs before the window controllers are built. It ends in SwitchToWaitingState, which
            // needs every HUD prefab already created.
            CreateSmartObjects();

            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                shopWindow = new CachedWindowController<iGUISmartPrefab_ShopPopup>(m_dialogDisplayImpl, "iGUISmartPrefab_SmallShopPopup");
                inventoryWindow = new CachedWindowController<iGUISmartPrefab_InventoryPopup>(m_dialogDisplayImpl, "iGUISmartPrefab_SmallInventoryPopup");
            }
            else
            {
                shopWindow = new CachedWindowController<iGUISmartPrefab_ShopPopup>(m_dialogDisplayImpl);
                inventoryWindow = new CachedWindowController<iGUISmartPrefab_InventoryPopup>(m_dialogDisplayImpl);
            }
        }

        public IDialogDisplay GetDialogDisplayImpl()
        {
            return m_dialogDisplayImpl;
        }

        void CreateSmartObjects()
        {
            reelKnob = SmartPrefab<iGUISmartPrefab_ReelKnobObject>.Create(m_fishingScreen);
            buttonStrike = SmartPrefab<iGUISmartPrefab_ButtonStrike>.Create(m_fishingScreen);
            fishingBarsPanel = SmartPrefab<iGUISmartPrefab_FishingBarsPanel>.Create(m_fishingScreen);

            toolsPanel = SmartPrefab<iGUISmartPrefab_ToolsPanel>.Create(m_fishingScreen);
            toolsPanel.Script.SwitchToFishingMode();
            // The top margin is 5 divided by the screen scale, rounded up. For example, scale 2
            // gives 2.5, which becomes 3, and scale 0.5 gives 10.
            toolsPanel.GuiElement.setMargin(new RectOffset(0, 0, (int)Mathf.Ceil((float)5 / ScreenProperties.Scale()), 0));

            resourcesPanel = SmartPrefab<iGUISmartPrefab_ResourcesPanel>.Create(m_fishingScreen);
            resourcesPanel.Script.HideVisitorsPanel();

            questsPanel = SmartPrefab<iGUISmartPrefab_QuestsPanel>.Create(m_fishingScreen);

            fisheryItemsPanel = SmartPrefab<iGUISmartPrefab_FisheryItemsPanel>.Create(m_fishingScreen);

            // Small screens move the bars panel to y 25. Uber-small screens also switch the items
            // panel to its small layout and shrink the knob to 0.5. Other small screens shrink the
            // knob to 0.75.
            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                fishingBarsPanel.GuiElement.positionAndSize.y = 25.0f;
                if (ScreenProperties.isDeviceHasUberSmallScreen())
                {
                    fisheryItemsPanel.Script.SetSmallScreen(true);
                    reelKnob.Script.Knob().setPositionAndSize(new Rect(1.0f, 1.0f, 0.5f, 0.5f));
                }
                else
                {
                    reelKnob.Script.Knob().setPositionAndSize(new Rect(1.0f, 1.0f, 0.75f, 0.75f));
                }
            }

            // The screen starts in the waiting-for-cast layout.
            SwitchToWaitingState();
        }


		/// <summary>
		/// Each public overload forwards at most one non-null source. With none, the panel is
		/// created and quests are hidden, but no tournament is set.
		/// </summary>
		public void SetTournamentMode (bool turnedOn)
		{
            SetTournamentMode(turnedOn, null, null, null);
		}

		public void SetTournamentMode (bool turnedOn, TournamentInstance tournament)
		{
            SetTournamentMode(turnedOn, tournament, null, null);
		}

        public void SetTournamentMode(bool turnedOn, RecordCompetitionInstance competition)
        {
            SetTournamentMode(turnedOn, null, competition, null);
        }

        public void SetTournamentMode(bool turnedOn, GlobalTornamentInstance tournament)
        {
            SetTournamentMode(turnedOn, null, null, tournament);
        }

        /// <summary>
        /// Passing false does nothing: an existing panel stays, and the quests panel is not
        /// re-enabled. Sources are checked in order: tournament, then competition, then global
        /// tournament.
        /// </summary>
        private void SetTournamentMode(bool turnedOn, TournamentInstance tournament, RecordCompetitionInstance competition, GlobalTornamentInstance globalTournament)
        {
            if (turnedOn)
            {
                // The panel is created once and reused by every later call.
                if (fishingTournamentPanel == null)
                {
                    fishingTournamentPanel = SmartPrefab<iGUISmartPrefab_FishingTournamentPanel>.Create(m_fishingScreen);
                }

                questsPanel.GuiElement.enabled = false;

                if (tournament != null)
                {
                    fishingTournamentPanel.Script.SetTournament(tournament);
                }
                else if(competition != null)
                {
                    fishingTournamentPanel.Script.SetTournament(competition);
                }
                else if (globalTournament != null)
                {
                    fishingTournamentPanel.Script.SetTournament(globalTournament);
                }
            }
        }

        /// <summary>
        /// Each feature's Y is the prefab's own y, plus its height times the count of earlier
        /// features, plus 50 on small screens. For example, with y 100, height 40, two earlier
        /// features and a small screen, Y is 100 + 80 + 50 = 230.
        /// </summary>
        public void AddLocationFeature(string featureName, string featureDescrption, Asset featureImage)
        {
            float offsetY = 0.0f;
            if (ScreenProperties.isDeviceHasSmallScreen()) offsetY = 50.0f;

            var feature = SmartPrefab<iGUISmartPrefab_LocationFeatureObject>.Create(m_fishingScreen);

            feature.Script.SetFeatureName(featureName);
            feature.Script.SetFeatureDescription(featureDescrption);
            feature.Script.SetFeatureImage(featureImage);
            feature.GuiElement.setY(feature.GuiElement.positionAndSize.y + feature.GuiElement.positionAndSize.height * m_featuresSoFar + offsetY);

            m_features.Add(feature);
            // The counter is never reset, so slots keep growing for the life of this container.
            m_featuresSoFar++;
        }

        /// <summary>
        /// If the count changes, every old chum row is removed from the fishing screen and a fresh
        /// set is built. The same count keeps the existing rows with their names, images and
        /// positions. A count of 0 leaves an empty array, not null. Row i goes to slot
        /// m_featuresSoFar + i, so two features and three chums use slots 2, 3 and 4.
        /// </summary>
        public void SetChumCount(int chumCount)
        {
            float offsetY = 0.0f;
            if (ScreenProperties.isDeviceHasSmallScreen()) offsetY = 50.0f;

            if (m_chums != null && m_chums.Length != chumCount)
            {
                for (int i = 0; i < m_chums.Length; i++)
                {
                    m_fishingScreen.removeElement(m_chums[i].Script.GetRootElement());
                }
                m_chums = null;
            }

            if (m_chums == null)
            {
                m_chums = new SmartPrefab<iGUISmartPrefab_LocationFeatureObject>[chumCount];
                for (int i = 0; i < chumCount; i++)
                {
                    m_chums[i] = SmartPrefab<iGUISmartPrefab_LocationFeatureObject>.Create(m_fishingScreen);
                    m_chums[i].GuiElement.setY(m_chums[i].GuiElement.positionAndSize.y+m_chums[i].GuiElement.positionAndSize.height * (m_featuresSoFar + i) + offsetY);
                }
            }
        }

        /// <summary>
        /// chumNumber must be in the range 0 to chumCount - 1 from the last SetChumCount. Before
        /// any SetChumCount, m_chums is null and this throws. The description is cleared, so a chum
        /// row shows only its name.
        /// </summary>
        public void SetChumName(int chumNumber, string name)
        {
            m_chums[chumNumber].Script.SetFeatureName(name);
            m_chums[chumNumber].Script.SetFeatureDescription(string.Empty);
        }

        /// <summary>
        /// Same index rules as SetChumName. The duration goes to the row's countdown timer.
        /// </summary>
        public void SetChumRemainingTime(int chumNumber, TimeSpan duration)
        {
            m_chums[chumNumber].Script.SetCountdownTimer(duration);
        }

        public void SetChumImageAsset(int chumNumber, Asset asset)
        {
            m_chums[chumNumber].Script.SetFeatureImage(asset);
        }

        /// <summary>
        /// Shows the strike button in wait-for-cast mode. On small screens it restores everything
        /// the casting and reviewing states hid.
        /// </summary>
        public void SwitchToWaitingState()
        {
            reelKnob.Script.Hide();
            fishingBarsPanel.Script.Hide();
            buttonStrike.Script.Show();

            buttonStrike.Script.SwitchToWaitForCastState();
            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                resourcesPanel.Script.Show();
                if (fishingTournamentPanel != null)
                {
                    fishingTournamentPanel.Script.Show();
                }
                if (m_chums != null)
                {
                    foreach (var chum in m_chums)
                    {
                        chum.Script.Show();
                    }
                }

                foreach (var feature in m_features)
                {
                    feature.Script.Show();
                }
            }
            if (fisheryItemsPanel != null) fisheryItemsPanel.Script.SetInteractionsEnabled(true);
            toolsPanel.Script.ShowBasePanel();
        }

        /// <summary>
        /// Hides every control during the cast. On large screens the resources panel, tournament
        /// panel, chums and features stay visible.
        /// </summary>
        public void SwitchToCastingState()
        {
            reelKnob.Script.Hide();
            fishingBarsPanel.Script.Hide();
            buttonStrike.Script.Hide();
            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                resourcesPanel.Script.Hide();
                if (fishingTournamentPanel != null)
                {
                    fishingTournamentPanel.Script.Hide();
                }
                if (m_chums != null)
                {
                    foreach (var chum in m_chums)
                    {
                        chum.Script.Hide();
                    }
                }

                foreach (var feature in m_features)
                {
                    feature.Script.Hide();
                }
            }
            if (fisheryItemsPanel != null) fisheryItemsPanel.Script.SetInteractionsEnabled(false);
            toolsPanel.Script.HideBasePanel();
        }

        /// <summary>
        /// Brings back only the bars and the strike button. Small-screen panels hidden by casting
        /// remain hidden.
        /// </summary>
        public void SwitchToWaitingForBiteState()
        {
            fishingBarsPanel.Script.Show();
            buttonStrike.Script.Show();
            buttonStrike.Script.SwitchToWaitForBiteState();
        }

        /// <summary>
        /// Adds the knob and switches the strike button mode. The bars stay as the waiting-for-bite
        /// state left them.
        /// </summary>
        public void SwitchToFightingState()
        {
            reelKnob.Script.Show();
            buttonStrike.Script.SwitchToFishState();
        }

        /// <summary>
        /// On other screens the strike button stays visible. The resources panel comes back only
        /// through SwitchToWaitingState.
        /// </summary>
        public void SwitchReviewingResultState()
        {
            reelKnob.Script.Hide();
            fishingBarsPanel.Script.Hide();
            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                resourcesPanel.Script.Hide();
                buttonStrike.Script.Hide();
            }
        }

        /// <summary>
        /// Each result dialog method creates a new prefab instance in the dialogs layer, shows it
        /// as a popup, and returns it for the caller to fill in.
        /// </summary>
        public iGUI.SmartPrefab<iGUISmartPrefab_FishingResultFishPopup> ShowFishingResultFishDialog()
        {
            SmartPrefab<iGUISmartPrefab_FishingResultFishPopup> dlg = SmartPrefab<iGUISmartPrefab_FishingResultFishPopup>.Create(m_dialogsScreen);
            ShowPopup(dlg.Script);
            return dlg;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_FishingResultItemPopup> ShowFishingResultItemDialog()
        {
            SmartPrefab<iGUISmartPrefab_FishingResultItemPopup> dlg = SmartPrefab<iGUISmartPrefab_FishingResultItemPopup>.Create(m_dialogsScreen);
            ShowPopup(dlg.Script);
            return dlg;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_FishingBadResultPopup> ShowFishingResultBadDialog()
        {
            SmartPrefab<iGUISmartPrefab_FishingBadResultPopup> dlg = SmartPrefab<iGUISmartPrefab_FishingBadResultPopup>.Create(m_dialogsScreen);
            ShowPopup(dlg.Script);
            return dlg;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_LevelupPopup> ShowLevelupDialog()
        {
            SmartPrefab<iGUISmartPrefab_LevelupPopup> dlg = SmartPrefab<iGUISmartPrefab_LevelupPopup>.Create(m_dialogsScreen);

            ShowPopup(dlg.Script);
            return dlg;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_WarningPopup> ShowWarningDialog()
        {
            SmartPrefab<iGUISmartPrefab_WarningPopup> dlg = SmartPrefab<iGUISmartPrefab_WarningPopup>.Create(m_dialogsScreen);

            ShowPopup(dlg.Script);
            return dlg;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_ItemCollectionCompletePopup> ShowItemCollectionCompleteDialog()
        {
            SmartPrefab<iGUISmartPrefab_ItemCollectionCompletePopup> dlg = SmartPrefab<iGUISmartPrefab_ItemCollectionCompletePopup>.Create(m_dialogsScreen);

            ShowPopup(dlg.Script);
            return dlg;
        }

		/// <summary>
		/// The prefab file is chosen by screen size. Afterwards the tournament panel is removed
		/// from the fishing screen, so SetTournamentMode(true, ...) must have run first or this
		/// throws. The field stays non-null, so a later SetTournamentMode will not create a new
		/// panel, and the state switches still call Show and Hide on it.
		/// </summary>
		public iGUI.SmartPrefab<iGUISmartPrefab_TournamentEndPopupBase> ShowTournamentEndDialog()
		{
            string fileToShow = "iGUISmartPrefab_TournamentEndPopup";
            if (ScreenProperties.isDeviceHasSmallScreen())
            {
                fileToShow = "iGUISmartPrefab_TournamentEndPopupSmallScreen";
            }

            SmartPrefab<iGUISmartPrefab_TournamentEndPopupBase> dlg = SmartPrefab<iGUISmartPrefab_TournamentEndPopupBase>.Create(m_dialogsScreen, fileToShow);

            ShowWindow(dlg.Script);
            m_fishingScreen.removeElement(fishingTournamentPanel.GuiElement);

			return dlg;
		}

        public iGUISmartPrefab_InventoryPopup ShowInventory(MessagesGUIContainer messagesGUI)
        {
            // messagesGUI is set before Show so the dialog already has it when displayed.
            inventoryWindow.Dialog.messagesGUI = messagesGUI;

            inventoryWindow.Show();
            return inventoryWindow.Dialog;
        }

        public iGUISmartPrefab_ShopPopup ShowShop()
        {
            shopWindow.Show();
            return shopWindow.Dialog;
        }

        public iGUI.SmartPrefab<iGUISmartPrefab_MainMenuPopup> ShowMainMenu()
        {
            SmartPrefab<iGUISmartPrefab_MainMenuPopup> dlg = SmartPrefab<iGUISmartPrefab_MainMenuPopup>.Create(m_dialogsScreen);
            // The menu is given this container as its display, so dialogs shown or hidden through
            // it go through the methods below, including HideDialog's detaching step.
            dlg.Script.DialogDisplay = this;
            ShowWindow(dlg.Script);

            return dlg;
        }

        // IDialogDisplay implementation

        public void ShowWindow(IDialog windowToShow)
        {
            m_dialogDisplayImpl.ShowWindow(windowToShow);
        }
        public void ShowPopup(IDialog dialogToShow)
        {
            m_dialogDisplayImpl.ShowPopup(dialogToShow);
        }
        public void ShowAlert(IDialog dialogToShow)
        {
            m_dialogDisplayImpl.ShowAlert(dialogToShow);
        }
        /// <summary>
        /// The display implementation hides the dialog first. Its root element is then removed from
        /// its parent, so a created prefab instance does not stay attached after closing.
        /// </summary>
        public void HideDialog(IDialog dialogToHide)
        {
            m_dialogDisplayImpl.HideDialog(dialogToHide);
            dialogToHide.GetRootElement().RemoveFromParent();
        }
        public iGUIContainer GetContainerToDisplay()
        {
            return m_dialogDisplayImpl.GetContainerToDisplay();
        }
        public IDialog GetActiveDialog()
        {
            return m_dialogDisplayImpl.GetActiveDialog();
        }
    }
}
