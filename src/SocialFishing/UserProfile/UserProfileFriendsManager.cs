/*
 * Keeps the player's friend list and pending friend-request list in the profile. Each change is
 * wrapped in the singleton UserProfileManager's BeginUpdate, UpdateProfile and EndUpdate calls.
 * Accepting a friend first finds matching pending requests through FindFriendRequestEvent, by user
 * id or else by request id and name. It then removes those requests and copies their invited flag
 * onto the new friend. Both add paths raise high-water marks for friend, pending and combined
 * counts. Profile must be assigned before any instance method runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using SocialFishing.Catalog;

using log4net;

namespace SocialFishing.UserProfile
{
	public class UserProfileFriendsManager
	{
		private static readonly ILog LOG = LogManager.GetLogger(typeof(UserProfileFriendsManager));
		
		public UserProfileFriendsManager(UserProfileManager manager)
		{
		}
		
		public UPProfile Profile{ get; set; }

		public UPFriend GetFriendById(string friendUserId)
		{
			string id = friendUserId;
			// The standard friend is asked for by one configured id but stored under a separate
			// token, so the id is swapped first; without this the lookup returns whatever the
			// collection gives for a missing key.
			if (id == CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_id"))
			{
				id = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token");
			}
			return Profile.Friends.GetObjectByIdentifier(id);
		}
		
		/// <summary>
		/// Return only changed requests
		/// </summary>
		public UPFriendRequest[] AddFriendRequest(string requestId, string fbUserId, string userName, bool isInvited)
		{
			LOG.Info("UserProfileFriendsManager:PutNotInvitedNewRequestedNeighbours: "+requestId + "/" + fbUserId);
			UserProfileManager.GetInstance().BeginUpdate();
			List<UPFriendRequest> result = new List<UPFriendRequest>();
			// Requests are keyed by the prefixed id, e.g. prefix plus "123", which is the same
			// form DeclineFriendResponse rebuilds and IsValidFriendId expects.
			string userId = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix") + fbUserId;
			// A repeat request for the same user adds nothing and returns an empty array, but the
			// profile is still saved below.
			if (!Profile.FriendRequests.IsObjectExists(userId))
			{
				if (Profile.FriendRequests.IsObjectExists(userId))
				{
					LOG.Error("Task 16988, Pending friend is exist before adding pending friend, id: " + userId);
				}

				// An id without the prefix is only logged; the request is still added.
				if (!UserProfileFriendsManager.IsValidFriendId(userId))
				{
					LOG.Error("Task 16988, Adding pending friend is guest, id: " + userId);
				}

				UPFriendRequest request = new UPFriendRequest(userId, userName, requestId, MainTimer.Now, isInvited);
				Profile.FriendRequests.AddObject(request);
				UpdateFriendsCountMaximums();
				result.Add(request);
			}
			// The save runs even when nothing was added.
			UserProfileManager.GetInstance().UpdateProfile();
			UserProfileManager.GetInstance().EndUpdate();
			return result.ToArray();
		}

		public UPFriend AddNewNeighbour(
			UPUser friendProfile,
			UPEvent friendEvent,
			string requestId,
			ref UPFriendRequest[] requests)
		{
			LOG.Info("UserProfileFriendsManager:AddNewNeighbour: " + friendEvent);
			UserProfileManager.GetInstance().BeginUpdate();
			// get invited status from FriendRequest
			bool isInvited = false;
			// The ref parameter hands the matched requests back to the caller so it knows which
			// pending entries this call removed.
			requests = FindFriendRequestEvent(friendProfile.UserId, friendProfile.Profile.Name, requestId);
			Array.ForEach (requests, iter => {
				Profile.FriendRequests.RemoveObjectByIdentifier(iter.UserId);
			});
			// The new friend counts as invited if any one of the matched requests was invited;
			// with no match it stays false.
			Array.ForEach (requests, iter => {
				if (iter.IsInvited)
					isInvited = true;
			});
			UPFriend result = new UPFriend(friendProfile, isInvited);
			if (Profile.FriendRequests.IsObjectExists(result.UserId))
			{
				LOG.Error("Task 16988, Pending friend is still exist after removing it and before adding friend, id: " + result.UserId);
			}

			if (!UserProfileFriendsManager.IsValidFriendId(result.UserId))
			{
				LOG.Error("Task 16988, Adding friend is guest, id: " + result.UserId);
			}

			Profile.Friends.AddObject(result);
			UpdateFriendsCountMaximums();
			// The friend event's ID is passed along with the save, unlike the plain UpdateProfile
			// calls elsewhere in this class.
			UserProfileManager.GetInstance().UpdateProfile(new String[]{friendEvent.ID});
			UserProfileManager.GetInstance().EndUpdate();
			// The new-friend notification fires only after the update block has closed.
			GameEventsManager.SharedInstance.OnHaveNewFriend();
			return result;
		}

		public UPFriendRequest[] DeclineFriendResponse(UPFriendResponseEvent friendEvent)
		{
			LOG.Info("UserProfileFriendsManager:DeclineFriendResponse: " + friendEvent);
			UserProfileManager.GetInstance().BeginUpdate();
			// The prefixed id is rebuilt here so a request stored by AddFriendRequest is found by
			// its identifier.
			UPFriendRequest[] result = FindFriendRequestEvent(
				CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix") + friendEvent.FacebookID,
				friendEvent.UserName,
				friendEvent.RequestId);
			Array.ForEach (result, iter => {
				Profile.FriendRequests.RemoveObjectByIdentifier(iter.UserId);
			});
			UserProfileManager.GetInstance().UpdateProfile(new String[]{friendEvent.ID});
			UserProfileManager.GetInstance().EndUpdate();
			return result;
		}

		public UPFriendRequest[] FindFriendRequestEvent(string userId, string userName, string requestId)
		{
			// find request by id
			UPFriendRequest request = Profile.FriendRequests.GetObjectByIdentifier(userId);
			// A direct id match wins and yields exactly one request.
			if (request != null)
			{
				LOG.WarnFormat("found friend request by id: {0}", request);
				return new UPFriendRequest[]{request};
			}
			// The fallback needs both name and request id; if either is null, an empty array comes
			// back.
			if (userName != null && requestId != null)
			{
				UPFriendRequest[] invitedRequests = FindInvitedFriendRequestEvent(userId, userName, requestId);
				LOG.WarnFormat("found friend requests by request id {0}", invitedRequests.Length);
				return invitedRequests;
			}
			return new UPFriendRequest[]{}; // request not found
		}

		public UPFriendRequest[] FindInvitedFriendRequestEvent(string userId, string userName, string requestId)
		{
			// Requests under userId are excluded because an exact id match would already have been
			// returned above.
			return Profile.FriendRequests.Objects
				.Where(iter => iter.RequestId.Equals(requestId) && iter.Name.Equals(userName) && !iter.UserId.Equals(userId))
				.ToArray();
		}

		public void RemoveRequestedNeighbour(string userId)
		{
			LOG.Info("UserProfileFriendsManager:RemoveRequestedNeighbour: " + userId);
			UserProfileManager.GetInstance().BeginUpdate();
			Profile.FriendRequests.RemoveObjectByIdentifier(userId);
			UserProfileManager.GetInstance().UpdateProfile();
			UserProfileManager.GetInstance().EndUpdate();
		}

		public void RemoveNeighbour(string userId)
		{
			LOG.Info("UserProfileFriendsManager:RemoveNeighbour: " + userId);
			UserProfileManager.GetInstance().BeginUpdate();
			Profile.Friends.RemoveObjectByIdentifier(userId);
			UserProfileManager.GetInstance()	.UpdateProfile();
			UserProfileManager.GetInstance().EndUpdate();
		}

		public UPFriendRequestEvent CreateFriendRequestEvent(string requestId)
		{
			// The sender id comes from the manager's current profile, while the name comes from
			// this object's Profile.
			return UPFriendRequestEvent.Create(UserProfileManager.GetInstance().GetProfile().UserId, Profile.Name, requestId);
		}

		public UPFriendResponseEvent CreateFriendResponseEvent(bool accepted, string requestId)
		{
			return UPFriendResponseEvent.Create(UserProfileManager.GetInstance().GetProfile().UserId, Profile.Name, accepted, requestId);
		}

		public UPFriendRequestRemoveEvent CreateFriendRequestRemoveEvent()
		{
			return UPFriendRequestRemoveEvent.Create(UserProfileManager.GetInstance().GetProfile().UserId);
		}

		public UPFriendRemoveEvent CreateFriendRemoveEvent()
		{
			return UPFriendRemoveEvent.Create(UserProfileManager.GetInstance().GetProfile().UserId, Profile.Name);
		}

		/// <summary>
		/// An id counts as valid if it carries the configured prefix or equals the standard friend
		/// token.
		/// </summary>
		public static bool IsValidFriendId(string id)
		{
			return
				id.StartsWith(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix")) ||
				id.Equals(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token"));
		}
		
		/// <summary>
		/// These maxima only ever rise. With 3 friends, 2 requests and MaxTotalFriendsCount 4, the
		/// total becomes 5, and removals never lower it.
		/// </summary>
		private void UpdateFriendsCountMaximums()
		{
			if (Profile.Friends.Objects.Length > Profile.MaxFriendsCount)
			{
				Profile.MaxFriendsCount = Profile.Friends.Objects.Length;
			}
			if (Profile.FriendRequests.Objects.Length > Profile.MaxPendingFriendsCount)
			{
				Profile.MaxPendingFriendsCount = Profile.FriendRequests.Objects.Length;
			}
			if (Profile.Friends.Objects.Length + Profile.FriendRequests.Objects.Length  > Profile.MaxTotalFriendsCount)
			{
				Profile.MaxTotalFriendsCount = Profile.Friends.Objects.Length + Profile.FriendRequests.Objects.Length;
			}
		}
	}
}
