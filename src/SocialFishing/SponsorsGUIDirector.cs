using System;
using IxleNor;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Common;

namespace SocialFishing
{
	/// <summary>
	/// All GUI Work about sponsors resides here. No logic behind
	/// </summary>
	public class SponsorsGUIDirector
	{
		public event Action sponsorClicked;

		private IDialogDisplay m_dialogDisplay;
		private iGUISmartPrefab_SpecResourcesPanel m_resourcesPanel;
		public MessagesGUIContainer m_messagesGUI;
	
		public SponsorsGUIDirector(IDialogDisplay dialogDisplay, iGUISmartPrefab_SpecResourcesPanel resourcesPanel, MessagesGUIContainer messagesGUI)
		{
			Debug.Assert (dialogDisplay != null);
			Debug.Assert (resourcesPanel != null);
			m_dialogDisplay = dialogDisplay;
			m_resourcesPanel = resourcesPanel;
			m_messagesGUI = messagesGUI;

			// The panel event is forwarded through a lambda so that subscribers attached to
			// sponsorClicked after construction are still reached.
			m_resourcesPanel.sponsorClicked += () => { if (sponsorClicked != null) sponsorClicked(); };
		}

        /// <summary>
        /// Hide the top Sponsor
        /// </summary>
		public void HideTopSponsor()
        {
			m_resourcesPanel.HideSponsorPortrait();
        }

        /// <summary>
        /// Show the top Sponsor
        /// </summary>
		public void ShowTopSponsor(Asset picture)
        {
			m_resourcesPanel.SetSponsorPortrait(picture);
        }

        /// <summary>
        /// Show new sponsor screen. This become active and sponsor have been added. The screen is shown before the game
        /// Here is the descision about adding permanently
        /// </summary>
		public void ShowNewSponsorScreen(String name, Asset picture, iGUISmartPrefab_SponsorInfoPopup.SponsoredItem[] unlockedItems, Action<iGUI.IDialog> dismissed, Action<iGUI.IDialog> sponsorShared)
        {
            SmartPrefab<iGUISmartPrefab_SponsorInfoPopup> newSponsorScreen = SmartPrefab<iGUISmartPrefab_SponsorInfoPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
            // The share style is applied only to this popup; ShowSponsorInfoScreen does not call
            // SetShareStyle.
            newSponsorScreen.Script.SetShareStyle();
			newSponsorScreen.Script.SetInfo(name, picture);
			newSponsorScreen.Script.AddItems(unlockedItems);
			// The callbacks receive the popup itself, and callers pass it back to the Hide,
			// Disable and Enable methods.
			newSponsorScreen.Script.Dismissed += sender => dismissed(sender);
            newSponsorScreen.Script.ShareOrContinue += sender => sponsorShared(sender);
			// The screen is created in the display container and then shown as a popup through the
			// dialog display.
			m_dialogDisplay.ShowPopup(newSponsorScreen.Script);
        }

        /// <summary>
        /// Hide the new sponsor screen.
        /// </summary>
		public void HideNewSponsorScreen(IDialog sponsorScreen)
        {
            Debug.Assert(sponsorScreen != null);
			m_dialogDisplay.HideDialog (sponsorScreen);
			// Hiding the dialog does not by itself detach the element; it is also removed from its
			// parent so the popup is destroyed.
			sponsorScreen.GetRootElement().RemoveFromParent();
			// This only clears the local parameter; the caller's reference stays unchanged.
			sponsorScreen = null;
        }

        /// <summary>
        /// Disable the new sponsor screen while async processing.
        /// </summary>
		public void DisableNewSponsorScreen(IDialog sponsorScreen)
        {
            Debug.Assert(sponsorScreen != null);
			// Setting passive makes the popup ignore input while the share request runs;
			// EnableNewSponsorScreen restores it after a failure or cancel.
			sponsorScreen.GetRootElement().passive = true;
        }

        /// <summary>
        /// Enable the new sponsor screen
        /// </summary>
		public void EnableNewSponsorScreen(IDialog sponsorScreen)
        {
            Debug.Assert(sponsorScreen != null);
			sponsorScreen.GetRootElement().passive = false;
        }

        /// <summary>
        /// Show the info screen about sponsor and his unlocked items if bet was won
        /// </summary>
		public void ShowSponsorInfoScreen(String name, Asset picture, iGUISmartPrefab_SponsorInfoPopup.SponsoredItem[] unlockingItems, Action<iGUI.IDialog> dismissed)
        {
            SmartPrefab<iGUISmartPrefab_SponsorInfoPopup> sponsorInfoScreen = SmartPrefab<iGUISmartPrefab_SponsorInfoPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
			sponsorInfoScreen.Script.SetInfo(name, picture);
			sponsorInfoScreen.Script.AddItems(unlockingItems);
			sponsorInfoScreen.Script.Dismissed += sender => dismissed(sender);
            // Share and continue both dismiss the info popup, because this screen is for viewing
            // only.
            sponsorInfoScreen.Script.ShareOrContinue += sender => dismissed(sender);
			// Shown in front of the sponsors list popup it is opened from (a popup waits behind it).
			m_dialogDisplay.ShowAlert(sponsorInfoScreen.Script);
        }

        /// <summary>
        /// Hide the sponsor info screen.
        /// </summary>
		public void HideSponsorInfoScreen(IDialog sponsorScreen)
        {
            Debug.Assert(sponsorScreen != null);
			m_dialogDisplay.HideDialog (sponsorScreen);
			m_dialogDisplay.GetContainerToDisplay().removeElement(sponsorScreen.GetRootElement());
		}

		/// <summary>
        /// Show the only screen with current user sponsors listed
        /// </summary>
		public void ShowSponsorsScreen(iGUISmartPrefab_SponsorsListPopup.SponsorDescription[] sponsors, Action<iGUI.IDialog> dismissed, Action<iGUI.IDialog, string> sponsorClicked)
        {
            SmartPrefab<iGUISmartPrefab_SponsorsListPopup> listScreen = SmartPrefab<iGUISmartPrefab_SponsorsListPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
            foreach (var sponsor in sponsors) 
            {
                // The "New" hint is read at build time, so marking a sponsor visited afterwards
                // does not change the list that is already open.
                if(GameObjectGameSingleton<SponsorManager>.GetInstance().ShouldShowSponsorAsNew(sponsor.sponsorID))
                {
                    listScreen.Script.AddSponsorWithNewHint(sponsor);
                }
                else
                {
                    listScreen.Script.AddSponsor(sponsor);
                }
            }

            listScreen.Script.Dismissed += sender => dismissed(sender);
            listScreen.Script.SponsorClicked += (sender, sponsorId) => sponsorClicked(sender, sponsorId);
			m_dialogDisplay.ShowPopup(listScreen.Script);
        }

        /// <summary>
        /// Hide the only screen with current user sponsors listed
        /// </summary>
		public void HideSponsorsScreen(IDialog sponsorsScreen)
        {
            Debug.Assert(sponsorsScreen != null);
			m_dialogDisplay.HideDialog (sponsorsScreen);
			sponsorsScreen.GetRootElement().RemoveFromParent();
			sponsorsScreen = null;
        }

        /// <summary>
        /// Disable the Sponsors screen while async processing
        /// </summary>
		public void DisableSponsorsScreen(IDialog sponsorsScreen)
        {
            Debug.Assert(sponsorsScreen != null);
			// This screen is switched off through enabled, while the new sponsor popup uses
			// passive.
			sponsorsScreen.GetRootElement().enabled = false;
        }

        /// <summary>
        /// Enable the Sponsors screen
        /// </summary>
		public void EnableSponsorsScreen(IDialog sponsorsScreen)
        {
            Debug.Assert(sponsorsScreen != null);
			sponsorsScreen.GetRootElement().enabled = true;
        }

		public void ShowNotFBAlert()
		{
			// Guests are sent here instead of sharing, because sharing needs a Facebook login.
			m_messagesGUI.ShowFacebookRequiredDialog ();
		}
	}
}
