using System;
using System.Collections.Generic;
using System.Linq;
using iGUI;
using log4net;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.FBDialogs;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;

/// <summary>
/// The player's friendships and what friends send each other. Friend requests go out through the
/// social request dialog and, as UPFriend*Event, to each recipient's pending events on the server;
/// the answers come back the same way. While a friends GUI director is set the player's events are
/// fetched now and then: requests, answers and removals are shown and applied, gifts wait among the
/// messages until accepted. Gifts and help are limited per friend and day.
/// </summary>
public class FriendsManager : GameObjectGameSingleton<FriendsManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(FriendsManager));

    public const string StandardFriendLink = "standard_friend";

    /// <summary>
    /// Actions a friend allows a day, as a new UPFriend and the starter profile's friend start.
    /// </summary>
    private const int GIFT_ACTIONS_PER_DAY = 1;
    private const int HELP_ACTIONS_PER_DAY = 2;
    private const int VISITOR_ACTIONS_PER_DAY = 3;

    /// <summary>
    /// Seconds between two fetches of the player's events.
    /// </summary>
    private const int EVENTS_PERIOD = 30;

    /// <summary>
    /// No reward is paid for a new friend: the popups show the text without reward.
    /// </summary>
    private const int NEW_FRIEND_SHINERS = 0;

    private FriendsGUIDirector m_gui;
    private DateTime m_nextEventsRequest = DateTime.MinValue;
    private bool m_isRequestingEvents;
    private readonly HashSet<string> m_handledEvents = new HashSet<string>();
    private readonly List<UPGiftEvent> m_messages = new List<UPGiftEvent>();

    /// <summary>
    /// Raised when gifts arrive or leave the messages.
    /// </summary>
    public event Action MessagesChanged;

    /// <summary>
    /// Friend ids as the catalog's quests name them: the standard friend, under its server id or
    /// the token the profile keeps it by, is "standard_friend"; any other friend is its user id.
    /// </summary>
    public static string GetFriendId(UPUser friend)
    {
        string id = friend.UserId;
        if (id == CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_id") ||
            id == CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token"))
        {
            return StandardFriendLink;
        }
        return id;
    }

    private UserProfileManager Manager
    {
        get { return UserProfileManager.GetInstance(); }
    }

    private UserProfileFriendsManager Friends
    {
        get { return Manager.Friends; }
    }

    /// <summary>
    /// Gifts received and not yet accepted or thrown away, oldest first.
    /// </summary>
    public UPGiftEvent[] Messages
    {
        get { return m_messages.ToArray(); }
    }

    #region GUI

    /// <summary>
    /// Joins the friends panel of a new scene (null: none) and fetches the player's events at once.
    /// </summary>
    public void SetGUIDirector(FriendsGUIDirector gui)
    {
        if (m_gui != null)
        {
            m_gui.AddFriendClicked -= RequestNewFriends;
            m_gui.PendingFriendClicked -= OnPendingFriendClicked;
        }
        m_gui = gui;
        // Popups of the old scene are gone: what they showed is shown again.
        m_handledEvents.Clear();
        m_nextEventsRequest = DateTime.MinValue;
        if (m_gui != null)
        {
            m_gui.AddFriendClicked += RequestNewFriends;
            m_gui.PendingFriendClicked += OnPendingFriendClicked;
        }
    }

    private void Update()
    {
        if (m_gui == null || m_isRequestingEvents || MainTimer.Now < m_nextEventsRequest ||
            !UserSessionManager.GetInstance().IsAuthorized() || !Manager.IsInitialized())
        {
            return;
        }
        RequestEvents();
    }

    public static iGUISmartPrefab_FriendsPanel.FriendModel CreateNeighbourModel(UPFriend friend)
    {
        return new iGUISmartPrefab_FriendsPanel.FriendModel(friend.IsDefaultFriend(), null, friend.UserId, friend.Name, friend.Attraction, friend.Level);
    }

    public static iGUISmartPrefab_FriendsPanel.FriendModel CreateRequestedModel(UPFriendRequest request)
    {
        return new iGUISmartPrefab_FriendsPanel.FriendModel(null, request.UserId);
    }

    #endregion

    #region Friend requests

    /// <summary>
    /// Asks the player's social friends who are neither friends nor asked yet; each one chosen
    /// becomes a pending friend and gets the request among its events.
    /// </summary>
    public void RequestNewFriends()
    {
        if (UserSessionManager.GetInstance().IsUserAGuest())
        {
            m_gui.ShowNotFBAlert();
            return;
        }
        string prefix = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix");
        string[] excludeIds = Friends.Profile.Friends.Objects.Select(friend => friend.UserId)
            .Concat(Friends.Profile.FriendRequests.Objects.Select(request => request.UserId))
            .Where(id => id.StartsWith(prefix)).Select(id => id.Substring(prefix.Length)).ToArray();
        RequestHelper.RequestNewFriends(excludeIds, (requestId, recipients, names) =>
        {
            LOG.Info("Friend request " + requestId + " sent to " + recipients.Count);
            for (int i = 0; i < recipients.Count; i++)
            {
                string name = i < names.Count ? (string)names[i] : string.Empty;
                foreach (UPFriendRequest request in Friends.AddFriendRequest(requestId, (string)recipients[i], name, false))
                {
                    if (m_gui != null)
                    {
                        m_gui.AddRequestedFriends(new[] { CreateRequestedModel(request) });
                    }
                    SendFriendRequest(request);
                    GameEventsManager.SharedInstance.OnFriendRequestWasSent(request);
                }
            }
        }, () => LOG.Info("Friend request canceled"), error => LOG.Warn("Friend request failed: " + error));
    }

    /// <summary>
    /// Puts the request among the pending friend's events (again, when resent).
    /// </summary>
    public void SendFriendRequest(UPFriendRequest request)
    {
        PostEvent(request.UserId, Friends.CreateFriendRequestEvent(request.RequestId));
    }

    /// <summary>
    /// Withdraws a request: the pending friend goes and the asked user's request with it.
    /// </summary>
    public void RemovePendingFriend(string userId)
    {
        Friends.RemoveRequestedNeighbour(userId);
        PostEvent(userId, Friends.CreateFriendRequestRemoveEvent());
    }

    /// <summary>
    /// Ends a friendship on both sides.
    /// </summary>
    public void RemoveFriend(string userId)
    {
        Friends.RemoveNeighbour(userId);
        PostEvent(userId, Friends.CreateFriendRemoveEvent());
    }

    public bool IsFriendsLimitReached()
    {
        return Friends.Profile.Friends.Objects.Length >= CatalogManager.Shared.ConstantsManager.GetIntConstant("const.max_friends_count");
    }

    /// <summary>
    /// Makes the asking user a friend (its profile is fetched) and answers yes.
    /// </summary>
    public void AcceptFriendRequest(UPFriendRequestEvent friendEvent, Action<UPFriend> accepted, Action failed)
    {
        LOG.Info("AcceptFriendRequest: " + friendEvent);
        UserSessionManager.GetInstance().GetUserProfiles(new[] { friendEvent.UserID }, result =>
        {
            UPUser user = result.Profiles.FirstOrDefault(profile => profile != null && profile.UserId == friendEvent.UserID);
            if (user == null)
            {
                failed();
                return;
            }
            UPFriendRequest[] requests = null;
            UPFriend friend = Friends.AddNewNeighbour(user, friendEvent, friendEvent.RequestId, ref requests);
            PostEvent(friendEvent.UserID, Friends.CreateFriendResponseEvent(true, friendEvent.RequestId));
            GameEventsManager.SharedInstance.OnFriendRequestWasAccepted(NEW_FRIEND_SHINERS);
            accepted(friend);
        }, error =>
        {
            LOG.Warn("AcceptFriendRequest failed: " + error.Code);
            failed();
        });
    }

    /// <summary>
    /// Answers no and closes the request.
    /// </summary>
    public void DeclineFriendRequest(UPFriendRequestEvent friendEvent)
    {
        LOG.Info("DeclineFriendRequest: " + friendEvent);
        PostEvent(friendEvent.UserID, Friends.CreateFriendResponseEvent(false, friendEvent.RequestId));
        Manager.UpdateProfile(friendEvent.ID);
    }

    /// <summary>
    /// Applies an answer to the player's request: yes makes the pending friend a friend (its
    /// profile is fetched), no drops the request. The handler gets the new friend, null on no.
    /// </summary>
    public void ApplyFriendResponse(UPFriendResponseEvent friendEvent, Action<UPFriend> applied, Action failed)
    {
        LOG.Info("ApplyFriendResponse: " + friendEvent);
        if (!friendEvent.Accepted)
        {
            Friends.DeclineFriendResponse(friendEvent);
            applied(null);
            return;
        }
        UserSessionManager.GetInstance().GetUserProfiles(new[] { friendEvent.UserID }, result =>
        {
            UPUser user = result.Profiles.FirstOrDefault(profile => profile != null && profile.UserId == friendEvent.UserID);
            if (user == null)
            {
                failed();
                return;
            }
            UPFriendRequest[] requests = null;
            UPFriend friend = Friends.AddNewNeighbour(user, friendEvent, friendEvent.RequestId, ref requests);
            GameEventsManager.SharedInstance.OnFriendWasResponded(friend, NEW_FRIEND_SHINERS);
            applied(friend);
        }, error =>
        {
            LOG.Warn("ApplyFriendResponse failed: " + error.Code);
            failed();
        });
    }

    #endregion

    #region Gifts and help

    /// <summary>
    /// The gifts the player has unlocked.
    /// </summary>
    public Gift[] GetAvailableGifts()
    {
        return CatalogManager.Shared.GiftsManager.GetAllGifts()
            .Where(gift => UnlockConditionChecker.CheckUnlockCondition(gift.UnlockConditionVariants, Friends.Profile)[0].Result).ToArray();
    }

    /// <summary>
    /// Sends a gift to a friend's messages; false (nothing sent) once the friend's gift of the day
    /// is spent, and for the standard friend, who has no account.
    /// </summary>
    public bool SendGift(UPFriend friend, Gift gift, Action sent, Action failed)
    {
        if (friend.IsDefaultFriend() || !SpendAction(friend, f => f.GiftActions, (f, n) => f.GiftActions = n))
        {
            LOG.Info("SendGift refused: " + friend);
            return false;
        }
        UPGiftEvent giftEvent = UPGiftEvent.Create(Manager.GetUserID(), Friends.Profile.Name, gift.XmlModel.id);
        UserSessionManager.GetInstance().PostCustomEvent(friend.UserId, giftEvent, result =>
        {
            GameEventsManager.SharedInstance.OnGiftWasSend();
            sent();
        }, error =>
        {
            LOG.Warn("SendGift failed: " + error.Code);
            friend.GiftActions++;
            Manager.UpdateProfile();
            failed();
        });
        return true;
    }

    /// <summary>
    /// Takes a received gift: its items and coins are added and the message is closed.
    /// </summary>
    public void AcceptGift(UPGiftEvent giftEvent)
    {
        LOG.Info("AcceptGift: " + giftEvent);
        Gift gift = CatalogManager.Shared.GiftsManager.GetGift(giftEvent.GiftId);
        Manager.BeginUpdate();
        foreach (BaseInventoryItem item in gift.Items)
        {
            Manager.Inventory.AddItem(item, 1);
        }
        Friends.Profile.Coins += gift.XmlModel.Coins;
        Manager.UpdateProfile(giftEvent.ID);
        Manager.EndUpdate();
        RemoveMessage(giftEvent);
    }

    /// <summary>
    /// Throws a received gift away: the message is closed.
    /// </summary>
    public void DeclineGift(UPGiftEvent giftEvent)
    {
        LOG.Info("DeclineGift: " + giftEvent);
        Manager.UpdateProfile(giftEvent.ID);
        RemoveMessage(giftEvent);
    }

    /// <summary>
    /// Helps in a visited friend's buildings; false once the friend's help of the day is spent.
    /// </summary>
    public bool HelpFriend(UPFriend friend)
    {
        if (!SpendAction(friend, f => f.HelpActions, (f, n) => f.HelpActions = n))
        {
            LOG.Info("HelpFriend refused: " + friend);
            return false;
        }
        GameEventsManager.SharedInstance.OnHelpFriendInBuildings(friend);
        return true;
    }

    /// <summary>
    /// Spends one of the friend's actions of the day; a new day gives every friend its actions
    /// again.
    /// </summary>
    private bool SpendAction(UPFriend friend, Func<UPFriend, int> left, Action<UPFriend, int> setLeft)
    {
        UPProfile profile = Friends.Profile;
        if (profile.LastFriendActionTime.Date < MainTimer.Now.Date)
        {
            foreach (UPFriend each in profile.Friends.Objects)
            {
                each.GiftActions = GIFT_ACTIONS_PER_DAY;
                each.HelpActions = HELP_ACTIONS_PER_DAY;
                each.VisitorActions = VISITOR_ACTIONS_PER_DAY;
            }
        }
        if (left(friend) <= 0)
        {
            return false;
        }
        setLeft(friend, left(friend) - 1);
        profile.LastFriendActionTime = MainTimer.Now;
        Manager.UpdateProfile();
        return true;
    }

    private void RemoveMessage(UPGiftEvent giftEvent)
    {
        m_messages.RemoveAll(message => message.ID == giftEvent.ID);
        if (MessagesChanged != null)
        {
            MessagesChanged();
        }
    }

    #endregion

    #region Events

    private void PostEvent(string userId, UPEvent evnt)
    {
        UserSessionManager.GetInstance().PostCustomEvent(userId, evnt,
            result => LOG.Debug("Event sent to " + userId + ": " + evnt),
            error => LOG.Warn("Event to " + userId + " failed: " + error.Code));
    }

    /// <summary>
    /// Fetches the player's events and handles the friends' ones not handled yet.
    /// </summary>
    public void RequestEvents()
    {
        m_isRequestingEvents = true;
        UserSessionManager.GetInstance().RequestEvents(result =>
        {
            m_isRequestingEvents = false;
            m_nextEventsRequest = MainTimer.Now.AddSeconds(EVENTS_PERIOD);
            HandleEvents(result.Events ?? new UPEvent[0]);
        }, error =>
        {
            m_isRequestingEvents = false;
            m_nextEventsRequest = MainTimer.Now.AddSeconds(EVENTS_PERIOD);
            LOG.Warn("RequestEvents failed: " + error.Code);
        });
    }

    private void HandleEvents(UPEvent[] events)
    {
        bool messagesChanged = false;
        foreach (UPEvent evnt in events.Where(e => !m_handledEvents.Contains(e.ID)))
        {
            if (evnt is UPGiftEvent)
            {
                // Fetched again after a scene change: the gift is among the messages already.
                if (!m_messages.Any(message => message.ID == evnt.ID))
                {
                    m_messages.Add((UPGiftEvent)evnt);
                    messagesChanged = true;
                }
            }
            else if (m_gui == null)
            {
                // Friend events wait for a friends panel to show them on.
                continue;
            }
            else if (evnt is UPFriendRequestEvent)
            {
                ShowFriendRequest((UPFriendRequestEvent)evnt);
            }
            else if (evnt is UPFriendResponseEvent)
            {
                ShowFriendResponse((UPFriendResponseEvent)evnt);
            }
            else if (evnt is UPFriendRemoveEvent)
            {
                ApplyFriendRemove((UPFriendRemoveEvent)evnt);
            }
            else if (evnt is UPFriendRequestRemoveEvent)
            {
                ApplyFriendRequestRemove((UPFriendRequestRemoveEvent)evnt);
            }
            else
            {
                continue;
            }
            m_handledEvents.Add(evnt.ID);
        }
        if (messagesChanged && MessagesChanged != null)
        {
            MessagesChanged();
        }
    }

    private void ShowFriendRequest(UPFriendRequestEvent friendEvent)
    {
        if (Friends.Profile.Friends.IsObjectExists(friendEvent.UserID))
        {
            // Asked again by a friend: the answer is yes already.
            PostEvent(friendEvent.UserID, Friends.CreateFriendResponseEvent(true, friendEvent.RequestId));
            Manager.UpdateProfile(friendEvent.ID);
            return;
        }
        if (IsFriendsLimitReached())
        {
            m_gui.ShowFriendsLimit(friendEvent.UserName, null, dialog => m_gui.HideFriendsLimit(dialog));
            DeclineFriendRequest(friendEvent);
            return;
        }
        m_gui.ShowFriendRequest(friendEvent.UserName, null, dialog =>
        {
            m_gui.HideFriendRequest(dialog);
            m_gui.ShowThrobber();
            AcceptFriendRequest(friendEvent, friend =>
            {
                m_gui.HideThrobber();
                m_gui.RemoveFriendObjectIfExist(friend.UserId);
                m_gui.AddNeighbour(CreateNeighbourModel(friend));
            }, () =>
            {
                m_gui.HideThrobber();
                m_gui.ShowFriendRequestAcceptingFail();
                m_handledEvents.Remove(friendEvent.ID);
            });
        }, dialog =>
        {
            m_gui.HideFriendRequest(dialog);
            DeclineFriendRequest(friendEvent);
        });
    }

    private void ShowFriendResponse(UPFriendResponseEvent friendEvent)
    {
        string pendingId = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix") + friendEvent.FacebookID;
        ApplyFriendResponse(friendEvent, friend =>
        {
            if (friend != null)
            {
                m_gui.MakeRequestedFriendAsNeighbour(CreateNeighbourModel(friend));
            }
            else
            {
                m_gui.RemoveFriendObjectIfExist(pendingId);
            }
            m_gui.ShowNewFriend(friendEvent.UserName, null, friend != null, NEW_FRIEND_SHINERS, dialog => m_gui.HideNewFriend(dialog));
        }, () => m_handledEvents.Remove(friendEvent.ID));
    }

    private void ApplyFriendRemove(UPFriendRemoveEvent friendEvent)
    {
        Manager.BeginUpdate();
        Friends.RemoveNeighbour(friendEvent.UserID);
        Manager.UpdateProfile(friendEvent.ID);
        Manager.EndUpdate();
        m_gui.RemoveFriendObjectIfExist(friendEvent.UserID);
        m_gui.ShowFriendRemoveUs(friendEvent.UserName, null, dialog => m_gui.HideFriendRemoveUsDialog(dialog));
    }

    private void ApplyFriendRequestRemove(UPFriendRequestRemoveEvent friendEvent)
    {
        Manager.BeginUpdate();
        Friends.RemoveRequestedNeighbour(friendEvent.UserID);
        Manager.UpdateProfile(friendEvent.ID);
        Manager.EndUpdate();
        m_gui.RemoveFriendObjectIfExist(friendEvent.UserID);
    }

    private void OnPendingFriendClicked(iGUISmartPrefab_FriendObject sender)
    {
        UPFriendRequest request = Friends.Profile.FriendRequests.GetObjectByIdentifier(sender.FriendId);
        if (request == null)
        {
            return;
        }
        m_gui.ShowPendingFriendPopup(sender, popup =>
        {
            m_gui.HideFriendPopup(popup);
            SendFriendRequest(request);
        }, popup =>
        {
            m_gui.HideFriendPopup(popup);
            m_gui.AskToRemovePendingFriend(null, request.Name, dialog =>
            {
                m_gui.HideRemovePendingFriendDialog(dialog);
                RemovePendingFriend(request.UserId);
                m_gui.RemoveFriendObjectIfExist(request.UserId);
            }, dialog => m_gui.HideRemovePendingFriendDialog(dialog));
        });
    }

    #endregion
}
