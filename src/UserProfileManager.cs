/*
 * Keeps one current user and hands its profile to nine sub-managers, each built once with a
 * reference back to this singleton. Callers change the profile through those sub-managers, then
 * call UpdateProfile or wrap their changes in BeginUpdate/EndUpdate. SaveProfile serializes the
 * whole user, backs it up locally together with the gathered event ids, and passes it to the
 * services manager. The server's answer comes back through the success or failure callback, which
 * is relayed to subscribers of the two public events. AddPurchasedProduct uses those events for
 * one-shot handlers, and the chum methods edit the per-location state of the minigame being
 * played.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using log4net;

/// <summary>
/// Holds the current user's profile and its sub-managers, and saves the profile: each save
/// stamps the time stamp, keeps the PlayerPrefs backup and sends the profile to the server.
/// BeginUpdate/EndUpdate pairs nest; changes made inside them are saved once, at the outermost
/// EndUpdate.
/// </summary>
public class UserProfileManager : GameObjectGameSingleton<UserProfileManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(UserProfileManager));

    private UPUser m_user;
    /// <summary>
    /// Nesting depth of open BeginUpdate calls. A save happens only while it is zero, and
    /// SetProfile resets it to zero.
    /// </summary>
    private int m_updateDepth;
    /// <summary>
    /// Event ids gathered by UpdateProfile since the last save. SaveProfile sends and empties them
    /// together, so ids from several calls in one batch go out in one save. Duplicates are kept.
    /// </summary>
    private readonly List<string> m_eventsToClose = new List<string>();

    public event Action<USUpdateProfileResult> ProfileUpdateSucceded;
    public event Action<USUpdateProfileError> ProfileUpdateFailed;

    #region Sub-managers

    public UserProfileInventoryManager Inventory { get; private set; }
    public UserProfileClientsManager Clients { get; private set; }
    public UserProfileBuildingsManager Buildings { get; private set; }
    public UserProfileFriendsManager Friends { get; private set; }
    public UserProfileRecordsManager Records { get; private set; }
    public UserProfileSponsorsManager Sponsors { get; private set; }
    public UserProfileTournamentManager Tournaments { get; private set; }
    public UserProfileLakesManager Lakes { get; private set; }
    public UserProfileResourcesManager Resource { get; private set; }

    #endregion

    /// <summary>
    /// The sub-managers exist only after this runs, and SetProfile uses them without null checks,
    /// so calling SetProfile earlier would throw.
    /// </summary>
    protected override void InitSingletonInstance()
    {
        LOG.Info("InitSingletonInstance");
        Inventory = new UserProfileInventoryManager(this);
        Clients = new UserProfileClientsManager(this);
        Buildings = new UserProfileBuildingsManager(this);
        Friends = new UserProfileFriendsManager(this);
        Records = new UserProfileRecordsManager(this);
        Sponsors = new UserProfileSponsorsManager(this);
        Tournaments = new UserProfileTournamentManager(this);
        Lakes = new UserProfileLakesManager(this);
        Resource = new UserProfileResourcesManager(this);
    }

    #region Profile

    public bool IsInitialized()
    {
        return m_user != null;
    }

    public UPUser GetProfile()
    {
        return m_user;
    }

    public string GetUserID()
    {
        return m_user != null ? m_user.UserId : null;
    }

    /// <summary>
    /// Makes the given user current and points every sub-manager at its profile.
    /// </summary>
    public void SetProfile(UPUser user)
    {
        LOG.Info("SetProfile: " + user);
        m_user = user;
        // A new user drops any batch left open and any ids still pending for the old one. A stale
        // depth therefore cannot block saves of the new profile, and old ids are not closed on the
        // new account.
        m_updateDepth = 0;
        m_eventsToClose.Clear();
        UPProfile profile = user != null ? user.Profile : null;
        Inventory.Profile = profile;
        Clients.Profile = profile;
        Friends.Profile = profile;
        Sponsors.Profile = profile;
        Tournaments.Profile = profile;
        Lakes.Profile = profile;
        Resource.Profile = profile;
        // Records and Buildings are reached even with a null profile. Only a real profile gets
        // Buildings.Init and the profile-updated notification.
        Records.Init(profile);
        Buildings.Reset();
        if (profile != null)
        {
            Buildings.Init(profile);
            GameEventsManager.SharedInstance.OnUserProfileWasUpdated(profile);
        }
    }

    #endregion

    #region Saving

    public void BeginUpdate()
    {
        m_updateDepth++;
    }

    public void EndUpdate()
    {
        // An unmatched EndUpdate asserts but never drives the depth below zero. It then finds
        // depth zero and saves anyway, so a stray EndUpdate acts like UpdateProfile.
        Debug.Assert(m_updateDepth > 0, "EndUpdate without BeginUpdate");
        if (m_updateDepth > 0)
        {
            m_updateDepth--;
        }
        if (m_updateDepth == 0)
        {
            SaveProfile();
        }
    }

    public void UpdateProfile()
    {
        // The cast picks the array overload. A bare null would be ambiguous between the string and
        // string[] overloads.
        UpdateProfile((string[])null);
    }

    public void UpdateProfile(string eventToClose)
    {
        // A null id becomes a one-element array whose null is filtered out below, so the call
        // still saves but closes no event.
        UpdateProfile(new string[] { eventToClose });
    }

    /// <summary>
    /// Saves at once outside a batch; inside one, only collects the events to close, since the
    /// outermost EndUpdate saves.
    /// </summary>
    public void UpdateProfile(string[] eventsToClose)
    {
        if (eventsToClose != null)
        {
            // Null entries are dropped: {"a", null, "b"} adds "a" and "b".
            m_eventsToClose.AddRange(eventsToClose.Where(id => id != null));
        }
        if (m_updateDepth == 0)
        {
            SaveProfile();
        }
    }

    private void SaveProfile()
    {
        if (m_user == null)
        {
            LOG.Error("SaveProfile: no profile is set");
            return;
        }
        // The ids are copied and cleared before sending. Ids added by any later UpdateProfile go
        // with the next save, not this one.
        string[] eventsToClose = m_eventsToClose.ToArray();
        m_eventsToClose.Clear();
        // Captured here so the success callback clears the backup of the user this save belonged
        // to, even if SetProfile switches users before the answer comes.
        string userId = m_user.UserId;

        // The time stamp is set before serializing, so the JSON and the backup's time stamp
        // argument carry the same value.
        m_user.Profile.TimeStampt = MainTimer.Now;
        string profileJson = ProfileDeserializer.GetInstance().SerializeProfile2JSON(m_user);
        ProfileBackuper.GetSharedInstance().SaveProfileBackup(userId, profileJson, m_user.Profile.TimeStampt, eventsToClose);
        LOG.DebugFormat("SaveProfile, user id: {0}, events to close: {1}", userId, eventsToClose.Length);

        // The profile-updated notification below fires as soon as this call returns, without
        // waiting for either callback.
        GameObjectGameSingleton<ServicesInteractionManager>.GetInstance().UpdateProfile(profileJson, eventsToClose, userId,
            result => HandleProfileUpdateSucceded(userId, result), HandleProfileUpdateFailed);
        GameEventsManager.SharedInstance.OnUserProfileWasUpdated(m_user.Profile);
    }

    private void HandleProfileUpdateSucceded(string userId, USUpdateProfileResult result)
    {
        LOG.Info("Profile update succeded");
        // The server has closed the events, so the backup need not send them again.
        ProfileBackuper.GetSharedInstance().ClearEventsToCloseArray(userId);
        if (ProfileUpdateSucceded != null)
        {
            ProfileUpdateSucceded(result);
        }
    }

    /// <summary>
    /// Unlike success, failure leaves the backup's events to close as they were, so they are not
    /// cleared locally.
    /// </summary>
    private void HandleProfileUpdateFailed(USUpdateProfileError error)
    {
        LOG.Error("Profile update failed: " + error.Code);
        if (ProfileUpdateFailed != null)
        {
            ProfileUpdateFailed(error);
        }
    }

    #endregion

    #region Purchases

    /// <summary>
    /// Gives the bought product and reports whether the server took the saved profile.
    /// </summary>
    public void AddPurchasedProduct(Reward product, string productLabel, Action succeded, Action failed)
    {
        LOG.Info("AddPurchasedProduct: " + productLabel);
        // Both handlers are declared before release, so each lambda can unsubscribe both, itself
        // included. Whichever answer comes first removes both handlers and calls only its own
        // callback.
        Action<USUpdateProfileResult> onSucceded = null;
        Action<USUpdateProfileError> onFailed = null;
        Action release = () =>
        {
            ProfileUpdateSucceded -= onSucceded;
            ProfileUpdateFailed -= onFailed;
        };
        onSucceded = result => { release(); succeded(); };
        onFailed = error => { release(); failed(); };

        // The handlers are subscribed before EndUpdate saves, so they are in place for the answer.
        // They react to the next result the manager raises, whichever save it belongs to. Inside
        // an outer batch, that save is the one at the outermost EndUpdate.
        BeginUpdate();
        Inventory.ReceiveReward(product);
        GameEventsManager.SharedInstance.OnProductWasPurchased(product, productLabel);
        ProfileUpdateSucceded += onSucceded;
        ProfileUpdateFailed += onFailed;
        EndUpdate();
    }

    public void RemovePurchasedProduct(Reward product)
    {
        LOG.Info("RemovePurchasedProduct: " + product);
        // Saves at once unless a batch is open, with no events to close.
        Inventory.RemoveShinersReward(product);
        UpdateProfile();
    }

    #endregion

    #region Fishing location

    /// <summary>
    /// The fishing location of the minigame being played, or null outside one.
    /// </summary>
    private FishingLocation GetCurrentLocation()
    {
        return SceneLoader.GameParams != null ? SceneLoader.GameParams.Location : null;
    }

    public bool IsInLocation()
    {
        return GetCurrentLocation() != null;
    }

    public FishingLocationFeature GetSupportItemFeature(Support support)
    {
        // The first feature whose Supports contains the item, or null when none does.
        return CatalogManager.Shared.FishingLocationFeaturesManager.GetFishingLocationFeatures()
            .FirstOrDefault(feature => feature.Supports.Contains(support));
    }

    /// <summary>
    /// Chum still working at the current location: activated less than its duration ago.
    /// </summary>
    public UPWorkingFishFood[] GetWorkingChumsForCurrentLocation()
    {
        FishingLocation location = GetCurrentLocation();
        // Outside a minigame, with no profile, or with no state for the location yet, the result
        // is an empty array, never null.
        if (location == null || !IsInitialized())
        {
            return new UPWorkingFishFood[0];
        }
        UPFishingLocation locationState = m_user.Profile.FishingLocations.GetObjectByIdentifier(location.XmlModel.id);
        if (locationState == null)
        {
            return new UPWorkingFishFood[0];
        }
        // A chum activated at minute 0 with DurationTime 30 counts until minute 30, since the
        // duration is read as minutes. Expired entries stay in the list and are only filtered out
        // here.
        return locationState.WorkingFishFood.Objects
            .Where(chum => chum.ActivationTime + TimeSpan.FromMinutes(chum.FishFood.XmlModel.DurationTime) > MainTimer.Now)
            .ToArray();
    }

    /// <summary>
    /// Throws one pack of chum in the current location; the same chum used again restarts its time.
    /// </summary>
    public void UseChumInCurrentLocation(UPFishFood chum)
    {
        FishingLocation location = GetCurrentLocation();
        Debug.Assert(location != null, "UseChumInCurrentLocation outside a fishing location");
        if (location == null)
        {
            return;
        }
        // Needs a profile: m_user is dereferenced without a check.
        UPProfile profile = m_user.Profile;
        // The batch makes the location creation, the new working entry, the amount change and the
        // notification a single save at EndUpdate.
        BeginUpdate();
        UPFishingLocation locationState = profile.FishingLocations.GetObjectByIdentifier(location.XmlModel.id);
        if (locationState == null)
        {
            // The first chum used at a location creates that location's state.
            locationState = new UPFishingLocation(location);
            profile.FishingLocations.AddObject(locationState);
        }
        FishFood fishFood = (FishFood)chum.BaseItemType;
        // A new entry is added even when the same food is already working.
        // GetWorkingChumsForCurrentLocation then returns both entries until the older one expires.
        locationState.WorkingFishFood.AddObject(new UPWorkingFishFood(fishFood, MainTimer.Now));
        // At Amount 1 the pack is used up and leaves the item list; the chum object itself is left
        // holding 0.
        chum.Amount -= 1;
        if (chum.Amount <= 0)
        {
            profile.Items.RemoveObject(chum);
        }
        GameEventsManager.SharedInstance.OnFishFoodWasUsed(fishFood);
        EndUpdate();
    }

    #endregion
}
