/*
 * Connects SponsorManager and the user profile to SponsorsGUIDirector, deciding when sponsor
 * screens open and when a sponsor is committed to the profile. SetGUIDirector must run first,
 * because the screen methods assert that the director is set; it also draws the HUD portrait and
 * routes portrait clicks to the sponsors list. A newly activated sponsor is dequeued when its
 * screen opens but is added to the profile only when that screen is dismissed or sharing succeeds.
 * The list screen opens an info alert for one sponsor and stays disabled until that alert closes.
 */
using System;
using IxleNor;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using System.Linq;

public class SponsorsLogicHelper
{
	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SponsorsLogicHelper));
	private SponsorsGUIDirector m_guiDirector;
    /// <summary>
    /// Used only to tag log messages.
    /// </summary>
    private string m_id;

    public SponsorsLogicHelper(string id)
    {
        m_id = id;
        LOG.Debug("SponsorsLogicHelper started: " + m_id);
    }

	public void SetGUIDirector(SponsorsGUIDirector guiDirector)
    {
		Debug.Assert (guiDirector != null);
        m_guiDirector = guiDirector;

        SetSponsorPortrait();

        m_guiDirector.sponsorClicked += ShowSponsorsScreen;
    }

    /// <summary>
    /// Check whether some sponsor has become active
    /// </summary>
    /// <returns><c>true</c> if new sponsor is available to be used <c>false</c> otherwise.</returns>
    public bool IsNewSponsorAvailable()
    {
        return GameObjectGameSingleton<SponsorManager>.GetInstance().IsNewSponsorAvailable();
    }

    /// <summary>
    /// Show the screen about sponsor activation, unlocked items, etc
    /// </summary>
    public void ShowNewSponsorScreen()
    {
        Debug.Assert (m_guiDirector != null);
        LOG.Debug("SponsorsLogicHelper(" + m_id + "):ShowNewSponsorScreen");
		// Dequeues, so call this only after IsNewSponsorAvailable returns true; from here the
		// sponsor is out of the queue even though the profile is not yet changed.
		Sponsor sponsor = GameObjectGameSingleton<SponsorManager>.GetInstance().GetNewSponsor();

        // add to profile
        System.Action<IDialog> applySponsor = newSponsorScreen => 
        {
			GameObjectGameSingleton<SponsorManager>.GetInstance().ApplyNewSponsor(sponsor);
            // Refreshed after ApplyNewSponsor so the new sponsor takes part in choosing the top
            // portrait.
            SetSponsorPortrait();
            m_guiDirector.HideNewSponsorScreen (newSponsorScreen);
        };
			
        m_guiDirector.ShowNewSponsorScreen(sponsor.XmlModel.Name, sponsor.XmlModel.Picture, 
			SocialFishing.UnlockedItemsSearcher.SearchSponsorUnlockedItems(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile, sponsor).Select(item => new iGUISmartPrefab_SponsorInfoPopup.SponsoredItem(item.Title, item.Image)).ToArray(),
			                                   newSponsorScreen => applySponsor(newSponsorScreen),
			                                    newSponsorScreen =>  
			{
				// Guests get the Facebook-required alert, and the screen stays open and enabled.
				if(GameObjectGameSingleton<UserSessionManager>.GetInstance().IsUserAGuest())
					m_guiDirector.ShowNotFBAlert();
				else
				{
				// Disabled during the asynchronous share; success applies the sponsor and closes
				// the screen, while the other two callbacks re-enable it so the player can share
				// again or dismiss.
				m_guiDirector.DisableNewSponsorScreen (newSponsorScreen);

                // share
                SocialFishing.FBDialogs.ShareingHelper.ShareNewSponsor(
					sponsor, 
                    () => applySponsor(newSponsorScreen), 
                    () => m_guiDirector.EnableNewSponsorScreen(newSponsorScreen),
                    (error) => SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage("ShareNewSponsor", error, m_guiDirector.m_messagesGUI, () => m_guiDirector.EnableNewSponsorScreen(newSponsorScreen)));
			}
			});
    }

    /// <summary>
    /// Show the list of current user sponsors
    /// </summary>
    public void ShowSponsorsScreen()
    {
        Debug.Assert (m_guiDirector != null);
        LOG.Debug("SponsorsLogicHelper(" + m_id + "):ShowSponsorsScreen");
        // With no sponsors nothing opens, so a portrait click does nothing.
        if(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Sponsors.Objects.Length == 0)
        { 
            return;
        }

        m_guiDirector.ShowSponsorsScreen(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Sponsors.Objects.Select(sponsor => new iGUISmartPrefab_SponsorsListPopup.SponsorDescription(
			sponsor.XmlModel.Name,  
			sponsor.XmlModel.Picture,
			sponsor.XmlModel.id,
            sponsor.XmlModel.ReputationNeeded)).ToArray(),
			sponsorsScreen => m_guiDirector.HideSponsorsScreen(sponsorsScreen),
				(sponsorsScreen, sponsorID) => 
			{
					// The list stays disabled while the info alert is on top and is re-enabled
					// when that alert closes.
					m_guiDirector.DisableSponsorsScreen(sponsorsScreen);
					var sponsor = CatalogManager.Shared.SponsorsManager.GetSponsor(sponsorID);

					// Checked first because MarkSponsorAsVisited asserts that the id is still
					// marked new.
					if(GameObjectGameSingleton<SponsorManager>.GetInstance().ShouldShowSponsorAsNew(sponsorID))
						GameObjectGameSingleton<SponsorManager>.GetInstance().MarkSponsorAsVisited (sponsorID);
					
					// Items here come from GetSponsoredItems for the sponsor alone, without the
					// profile, unlike the new-sponsor screen.
					m_guiDirector.ShowSponsorInfoScreen(sponsor.XmlModel.Name, sponsor.XmlModel.Picture, SocialFishing.UnlockedItemsSearcher.GetSponsoredItems(sponsor).Select(item => new iGUISmartPrefab_SponsorInfoPopup.SponsoredItem(item.Title, item.Image)).ToArray(),
							sponsorInfoScreen => 
					{
						m_guiDirector.HideSponsorInfoScreen(sponsorInfoScreen);
						m_guiDirector.EnableSponsorsScreen(sponsorsScreen);
					});
				});
    }

    //======================================= Private =================================

    /// <summary>
    /// Put the top sponsor logo on HUD
    /// </summary>
	private void SetSponsorPortrait()
    {
        // An empty sponsor list hides the portrait.
        if(!(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Sponsors.Objects.Length > 0))
        {
            m_guiDirector.HideTopSponsor ();
            return;
        }

        // Sorts a copy so the order of the profile's own array is left untouched.
        Sponsor[] sortedSponsors = new Sponsor[GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Sponsors.Objects.Length];
        GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Sponsors.Objects.CopyTo(sortedSponsors, 0);
        // Descending by ReputationNeeded: needs of 50, 200 and 120 sort to 200, 120, 50, so the
        // sponsor needing 200 becomes the portrait.
        Array.Sort (sortedSponsors, (x, y) => y.XmlModel.ReputationNeeded.CompareTo(x.XmlModel.ReputationNeeded));
        Sponsor topSponsor = sortedSponsors [0];

        m_guiDirector.ShowTopSponsor(topSponsor.XmlModel.PanelPicture);
    }
}
