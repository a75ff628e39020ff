using IxleNor;
using System;
using System.Collections;
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

/// <summary>
/// This GameObject watches for sponsors to activate
/// </summary>
public class SponsorManager : GameObjectGameSingleton<SponsorManager>
{
	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SponsorManager));
	private System.TimeSpan m_checkPeriod;
    private Queue<Sponsor> m_newSponsors;
    private List<Sponsor> m_potentialSponsors;
	private System.DateTime m_lastCheck;
	private List<string> m_sponsorsShownWithHintNew;

	/// <summary>
	/// GameObject Initialization
	/// </summary>
	protected override void InitSingletonInstance ()
	{
		// The constant is parsed with TimeSpan.Parse, so a value that is not a valid TimeSpan
		// string throws here and the manager never subscribes to login.
		m_checkPeriod = System.TimeSpan.Parse (CatalogManager.Shared.ConstantsManager.GetStringConstant("const.sponsors_check_period"));
		// All per-user state is built in Init on login, so Update must not run its check before
		// the first login.
		SocialFishing.GameEventsManager.SharedInstance.UserLogin += Init;
	}

	void Update ()
	{
		if(GameObjectGameSingleton<UserSessionManager>.GetInstance() == null  || !GameObjectGameSingleton<UserSessionManager>.GetInstance().IsAuthorized() || GameObjectGameSingleton<UserProfileManager>.GetInstance() == null || !GameObjectGameSingleton<UserProfileManager>.GetInstance().IsInitialized())
		{
			return;
		}

		// m_lastCheck starts at DateTime.MinValue after Init, so the first authorized frame always
		// runs a check.
		if(System.DateTime.Now.Ticks - m_lastCheck.Ticks > m_checkPeriod.Ticks)
		{
			m_lastCheck = System.DateTime.Now;
            // Reputation is read once per check and used for every candidate in this pass.
            int reputation = GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile ().Profile.Reputation;
            List<Sponsor> readySponsors = new List<Sponsor>();
            foreach (Sponsor sponsor in m_potentialSponsors) 
            {
                // The chance grows with the reputation surplus over the threshold; a sponsor
                // needing 100 with reputation 350 unlocks with probability 250/500 per check, and
                // any surplus of 500 or more unlocks it on the first check.
                if(reputation > sponsor.XmlModel.ReputationNeeded && UnityEngine.Random.Range(0, 500) < reputation - sponsor.XmlModel.ReputationNeeded)
                {
                    readySponsors.Add(sponsor);
                }
            }

            // Activation runs in a second loop because m_potentialSponsors cannot be modified
            // while the first loop enumerates it.
            foreach (Sponsor sponsorToActivate in readySponsors) 
			{
                LOG.Debug("New Sponsor is ready: " + sponsorToActivate.XmlModel.id );
                m_newSponsors.Enqueue(sponsorToActivate);
                // Removing the sponsor from the candidates keeps it from being enqueued twice
                // before the player applies it.
                m_potentialSponsors.Remove(sponsorToActivate);
            }
        }
    }

    /// <summary>
    /// Check whether some sponsor has become active
    /// </summary>
    /// <returns><c>true</c> if new sponsor is available to be used <c>false</c> otherwise.</returns>
    public bool IsNewSponsorAvailable()
    {
        // The null test covers calls made before the first login, when Reset has not yet created
        // the queue.
        return m_newSponsors != null && m_newSponsors.Count > 0;
    }

    /// <summary>
    /// Get the next activated sponsor. Will remove it from the activated queue
    /// </summary>
    /// <returns>Sponsor.</returns>
    public Sponsor GetNewSponsor()
    {
        LOG.Debug("GetNewSponsor");
        // Dequeue throws on an empty queue, so callers check IsNewSponsorAvailable first.
        return m_newSponsors.Dequeue();
    }

    /// <summary>
    /// Add the sponsor to player profile, mark it as "New" (Yellow gui hint, etc)
    /// </summary>
    /// <param name="sponsor">Sponsor.</param>
	public void ApplyNewSponsor(Sponsor sponsor)
    {
        LOG.Debug("ApplyNewSponsor");
		// A sponsor the profile already owns must never reach this point; Init excludes owned
		// sponsors and Update removes each one after enqueuing it.
		Debug.Assert (!GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile ().Profile.Sponsors.IsObjectExists (sponsor.XmlModel.id));
		GameObjectGameSingleton<UserProfileManager>.GetInstance ().Sponsors.AddNewSponsor (sponsor);
		// The "New" hint is held only in memory and is cleared on the next login by Reset.
		m_sponsorsShownWithHintNew.Add (sponsor.XmlModel.id);
    }

    /// <summary>
    /// Should the sponsor be shown with "New" hint
    /// </summary>
    /// <returns><c>true</c>, if sponsor should be shown as new, <c>false</c> otherwise.</returns>
    /// <param name="sponsorId">Sponsor identifier.</param>
	public bool ShouldShowSponsorAsNew (string sponsorId)
    {
		return m_sponsorsShownWithHintNew != null && m_sponsorsShownWithHintNew.Contains (sponsorId);
    }

    /// <summary>
    /// Mark the sponsor as "not new"
    /// </summary>
    /// <param name="sponsorId">Sponsor identifier.</param>
	public void MarkSponsorAsVisited(string sponsorId)
    {
		// The assert fires when the id was never marked new or was already visited; callers guard
		// with ShouldShowSponsorAsNew.
		Debug.Assert (m_sponsorsShownWithHintNew.Contains (sponsorId), "Can not MarkSponsorAsVisited twice or not new");
		m_sponsorsShownWithHintNew.Remove (sponsorId);
    }

    //================================== Private ============================================

    /// <summary>
    /// Initial inner values setup. Called on [login]
    /// </summary>
	private void Init()
    {
		LOG.Debug ("SponsorManager Init");
		// Reset runs first so that the queue and hint list of the previous user are dropped.
		Reset ();
		// Only catalog sponsors the profile does not own yet become candidates.
		m_potentialSponsors = ContainerHelper.CreateList<Sponsor> (Array.FindAll (CatalogManager.Shared.SponsorsManager.GetAllSponsor (), 
          sponsor => !GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile().Profile.Sponsors.IsObjectExists(sponsor.XmlModel.id)));
		m_lastCheck = System.DateTime.MinValue;
    }

	/// <summary>
	/// Clear all inner values
	/// </summary>
	private void Reset()
	{
		m_sponsorsShownWithHintNew = new List<string> ();
        m_newSponsors = new Queue<Sponsor>();
		m_potentialSponsors = null;
    }
}
