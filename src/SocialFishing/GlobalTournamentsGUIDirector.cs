/*
 * Builds and drives the global tournament screens (list, details, results, tournament-end popup,
 * policy popup and text alerts) through an injected dialog display and a messages container. The
 * list, details and results screens are each created on first use as cached window controllers and
 * reused afterwards. The prefab name is picked by whether the device reports a small screen.
 * Callers supply every button and dismissal behaviour as delegates, and the director only wires
 * them to dialog events. The end and policy popups are built fresh on each call and detached from
 * their parent when closed.
 */
using System;
using iGUI;
using log4net;
using Newtonsoft.Json.Linq;
using SocialFishing.Common;
using SocialFishing.UserProfile;
using UnityEngine;
using IxleNor;

namespace SocialFishing
{
    public class GlobalTournamentsGUIDirector
    {
        /// <summary>
        /// Required: the constructor asserts it is non-null, and every screen is created, shown and
        /// hidden through it.
        /// </summary>
        IDialogDisplay m_dialogDisplay;
        /// <summary>
        /// Used for the throbber and all alerts; the constructor does not check it, so a null value
        /// only fails when one of those methods runs.
        /// </summary>
        public MessagesGUIContainer m_messagesGUI;
        /// <summary>
        /// The three controllers stay null until the matching Show method with data first runs, and
        /// are then kept for the director's lifetime.
        /// </summary>
        private CachedWindowController<iGUISmartPrefab_GlobalTournamentsPopup> m_globalTournamentsListScreen;
        private CachedWindowController<iGUISmartPrefab_GlobalTournamentDetailsPopup> m_globalTournamentDetailsScreen;
        private CachedWindowController<iGUISmartPrefab_GlobalTournamentResults> m_globalTournamentResultsScreen;
        /// <summary>
        /// Remembers the handler last attached to the cached details dialog's Dismissed event, so
        /// the next call can detach it instead of letting handlers pile up and all fire on one
        /// dismissal.
        /// </summary>
        private Action<iGUI.IDismissableDialog> m_detailsDismissed;
        private Action<iGUI.IDismissableDialog> m_resultsDismissed;

        public GlobalTournamentsGUIDirector(IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
        {
            // Only the dialog display is asserted; messagesGUI may be null here.
            IxleNor.Debug.Assert(dialogDisplay != null);
            m_dialogDisplay = dialogDisplay;
            m_messagesGUI = messagesGUI;
        }

        private static ILog LOG = LogManager.GetLogger(typeof(GlobalTournamentsGUIDirector));

        public void ShowThrobber()
        {
            m_messagesGUI.ShowThrobber();
        }

        public void HideThrobber()
        {
            m_messagesGUI.HideThrobber();
        }

        /// <summary>
        /// Every call passes fresh tournaments and the click delegate into the same cached popup,
        /// so repeated calls refresh its contents rather than opening another window.
        /// </summary>
        public void ShowGlobalTournamentsList(UPGlobalTournament[] tournaments, Action<iGUI.IDismissableDialog, string> tournamentDetailsClicked)
        {
            LOG.Info("ShowGlobalTournamentsList");

            if (m_globalTournamentsListScreen == null)
            {
                // The small-screen check runs only when the controller is first created, so the
                // prefab chosen then is kept for all later calls.
                if (ScreenProperties.isDeviceHasSmallScreen())
                    m_globalTournamentsListScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentsPopup>(m_dialogDisplay, "iGUISmartPrefab_SmallGlobalTournamentsPopup");
                else
                    m_globalTournamentsListScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentsPopup>(m_dialogDisplay, "iGUISmartPrefab_GlobalTournamentsPopup");
            }

            m_globalTournamentsListScreen.Show();
            m_globalTournamentsListScreen.Dialog.ShowTournaments(tournaments, tournamentDetailsClicked);
        }

        /// <summary>
        /// The join, more-info and results delegates are forwarded to the dialog on each call,
        /// while the dismissal delegate replaces the one from the previous call.
        /// </summary>
        public void ShowGlobalTournamentDetails(UPGlobalTournament tournament, bool isActiveTournament, Action<iGUI.IDismissableDialog> joinButtonClicked, Action<iGUI.IDismissableDialog> moreInfoButtonClicked, Action<iGUI.IDismissableDialog> resultsButtonClicked, Action<iGUI.IDismissableDialog> dismissed)
        {
            LOG.Info("ShowGlobalTournamentDetails");

            if (m_globalTournamentDetailsScreen == null)
            {
                if (ScreenProperties.isDeviceHasSmallScreen())
                    m_globalTournamentDetailsScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentDetailsPopup>(m_dialogDisplay, "iGUISmartPrefab_SmallGlobalTournamentDetailsPopup");
                else
                    m_globalTournamentDetailsScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentDetailsPopup>(m_dialogDisplay, "iGUISmartPrefab_GlobalTournamentDetailsPopup");
            }

            // The previous call's handler is removed before this call's handler is added to the cached dialog.
            m_globalTournamentDetailsScreen.Dialog.Dismissed -= m_detailsDismissed;
            // On the first call the field is still null, and removing a null delegate from an
            // event does nothing, so the unhook above needs no guard.
            m_detailsDismissed = dismissed;
            m_globalTournamentDetailsScreen.Dialog.Dismissed += dismissed;

            m_globalTournamentDetailsScreen.Show();
            m_globalTournamentDetailsScreen.Dialog.ShowTournamentInfo(tournament, isActiveTournament, joinButtonClicked, moreInfoButtonClicked, resultsButtonClicked);
        }

        /// <summary>
        /// Does nothing if the details screen has never been created.
        /// </summary>
        public void UpdateTournamentDetailsJoinButtonColor()
        {
            LOG.Info("UpdateTournamentDetailsJoinButtonColor");

            if (m_globalTournamentDetailsScreen != null)
                m_globalTournamentDetailsScreen.Dialog.UpdateTournamentDetailsJoinButtonColor();
        }

        /// <summary>
        /// Works like the details method: lazy creation, one dismissal handler at a time, then the
        /// tournament is passed to the cached results dialog.
        /// </summary>
        public void ShowGlobalTournamentResults(UPGlobalTournament tournament, Action<iGUI.IDismissableDialog> dismissed)
        {
            LOG.Info("ShowGlobalTournamentResults");

            if (m_globalTournamentResultsScreen == null)
            {
                if (ScreenProperties.isDeviceHasSmallScreen())
                    m_globalTournamentResultsScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentResults>(m_dialogDisplay, "iGUISmartPrefab_SmallGlobalTournamentResults");
                else
                    m_globalTournamentResultsScreen = new CachedWindowController<iGUISmartPrefab_GlobalTournamentResults>(m_dialogDisplay, "iGUISmartPrefab_GlobalTournamentResults");
            }

            // The previous call's handler is removed before this call's handler is added to the cached dialog.
            m_globalTournamentResultsScreen.Dialog.Dismissed -= m_resultsDismissed;
            m_resultsDismissed = dismissed;
            m_globalTournamentResultsScreen.Dialog.Dismissed += dismissed;

            m_globalTournamentResultsScreen.Show();
            m_globalTournamentResultsScreen.Dialog.ShowResults(tournament);
        }

        /// <summary>
        /// Shows a three-button alert with tourName substituted into the translated text; the
        /// button order in btnTexts fixes the indices used below.
        /// </summary>
        public void ShowActiveSessionFound(string tourName, Action continueSelected, Action startNewSelected, Action cancelSelected)
        {
            string[] btnTexts = new string[]{
            Localization.Translate("IDS_CANCEL"),Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_ACTIVE_FOUND_CANCEL_BUTTON"),Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_ACTIVE_FOUND_PROCEED_BUTTON")};
            m_messagesGUI.ShowAlert(string.Format(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_ACTIVE_FOUND"), tourName), btnTexts,
                                    (buttonIndex) =>
                                    {
                                        // Index 1 (second label) starts a new session, index 2
                                        // (third label) continues the active one, and index 0 or
                                        // any other value cancels.
                                        if (buttonIndex == 1)
                                            startNewSelected();
                                        else if (buttonIndex == 2)
                                            continueSelected();
                                        else cancelSelected();
                                    });
        }

        /// <summary>
        /// Unlike the cached screens, a new end popup is created on every call and torn down again
        /// when closed.
        /// </summary>
        public void ShowGlobalTournamentResult(Minigame.GlobalTornamentInstance tournament, Action dismissed)
        {
            LOG.Info("ShowGlobalTournamentResult");

            string prefab = "iGUISmartPrefab_TournamentEndPopup";
            if (ScreenProperties.isDeviceHasSmallScreen())
                prefab = "iGUISmartPrefab_TournamentEndPopupSmallScreen";

            // The popup is created inside the display's container, shown, and only then given the
            // tournament to display.
            var dialog = SmartPrefab<iGUISmartPrefab_TournamentEndPopupBase>.Create(m_dialogDisplay.GetContainerToDisplay(), prefab);
            m_dialogDisplay.ShowWindow(dialog.Script);
            dialog.Script.SetGlobalTournament(tournament);

            // Shared by both tap callbacks: it hides the dialog and detaches its GUI element, then
            // always invokes dismissed, even when the dialog display is null.
            Action onDismissed = () =>
            {
                LOG.Info("ShowGlobalTournamentResult:onDismissed");
                if (m_dialogDisplay != null)
                {
                    m_dialogDisplay.HideDialog(dialog.Script);
                    dialog.GuiElement.RemoveFromParent();
                }
                dismissed();
            };

            dialog.Script.AddDismissTapCallback((dlg) =>
            {
                onDismissed();
            });

            // Tapping share closes the popup exactly like tapping dismiss; no other share action
            // is wired here.
            dialog.Script.AddShareTapCallback((dlg) =>
            {
                onDismissed();
            });
        }

        /// <summary>
        /// These message methods each translate one fixed key and pass the text to ShowAlert.
        /// </summary>
        public void ShowStartingTournamentIsOverMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_IS_OVER"));
        }

        public void ShowStartingTournamentNotFoundMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_NOT_FOUND"));
        }

        public void ShowInternetOfflineMessage()
        {
            ShowAlert(Localization.Translate("IDS_LOST_CONNECTION_ON_FISHING"));
        }

        public void ShowNoTournamentsNowMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_NO_TOURNAMENTS_NOW"));
        }

        public void ShowTournamentsListParsingErrorMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_LIST_PARSING_ERROR"));
        }

        public void ShowTournamentsListRequestErrorMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_LIST_REQUEST_FAIL"));
        }

        public void ShowTournamentStartFailedMessage()
        {
            ShowAlert(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_START_FAILED"));
        }

        /// <summary>
        /// Uses the cached controller directly, so ShowGlobalTournamentsList must have run first or
        /// this throws on a null field.
        /// </summary>
        public void ShowTournamentsList()
        {
            LOG.Info("ShowTournamentsList");
            m_globalTournamentsListScreen.Show();
        }

        public void HideTournamentsList()
        {
            LOG.Info("HideTournamentsList");
            m_globalTournamentsListScreen.Hide();
        }

        /// <summary>
        /// Likewise needs ShowGlobalTournamentDetails to have created the controller first.
        /// </summary>
        public void ShowTournamentDetails()
        {
            LOG.Info("ShowTournamentDetails");
            m_globalTournamentDetailsScreen.Show();
        }

        public void HideTournamentDetails()
        {
            LOG.Info("HideTournamentDetails");
            m_globalTournamentDetailsScreen.Hide();
        }

        /// <summary>
        /// Decline and dismissal both go to dismissed, acceptance goes to accepted; none of these
        /// handlers closes the popup, so the caller is expected to pass the sender to
        /// HideTournamentPolicy.
        /// </summary>
        public void ShowTournamentPolicy(Action<iGUI.IDialog> accepted, Action<iGUI.IDialog> dismissed)
        {
            var smartPrefab = SmartPrefab<iGUISmartPrefab_GlobalTournamentsPolicyPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
            smartPrefab.Script.SetTitle(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_POLICY_TITLE"));
            smartPrefab.Script.SetDescription(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_POLICY_MESSAGE"));
            smartPrefab.Script.Dismissed += (iGUI.IDismissableDialog sender) =>
            {
                dismissed(sender);
            };

            smartPrefab.Script.AcceptClicked += (iGUI.IDismissableDialog sender) =>
            {
                accepted(sender);
            };

            smartPrefab.Script.DeclineClicked += (iGUI.IDismissableDialog sender) =>
            {
                dismissed(sender);
            };

            m_dialogDisplay.ShowPopup(smartPrefab.Script);
        }

        public void HideTournamentPolicy(iGUI.IDialog screen)
        {
            // Hides the dialog through the display, then removes its root element from the GUI
            // tree.
            IxleNor.Debug.Assert(screen != null);
            m_dialogDisplay.HideDialog(screen);
            screen.GetRootElement().RemoveFromParent();
            // Clears only this method's copy of the reference; the caller's variable keeps
            // pointing at the dialog.
            screen = null;
        }

        /// <summary>
        /// Plain alert with no buttons or callback, shown through the messages container.
        /// </summary>
        public void ShowAlert(string text)
        {
            m_messagesGUI.ShowAlert(text);
        }
    }
}
