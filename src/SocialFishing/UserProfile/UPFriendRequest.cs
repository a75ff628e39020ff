/*
 * Wraps a stored friend request, giving read-only access to its ids and name, a writable invited
 * flag, and the request time. The time is read through a UPCachedDateTime that the protected
 * constructor creates. Both public constructors chain to it before FriendRequestRaw is assigned.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using IxleNor;
using IxleNor.Common;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPFriendRequest
	{
		public JMFriendRequest FriendRequestRaw { get; private set; }
		
		public string FacebookID
		{
			get
			{
				// Same prefix stripping as in UPFriend: every occurrence of the fb_prefix constant
				// is removed from the user id.
				return FriendRequestRaw.userId.Replace(CatalogManager.Shared.ConstantsManager.GetStringConstant ("const.fb_prefix"),string.Empty);
			}
		}
		
		public string UserId
		{
			get
			{
				return FriendRequestRaw.userId;
			}
		}
		
		public string Name
		{
			get
			{
				return FriendRequestRaw.name;
			}
		}
		
		UPCachedDateTime m_cachedRequestTime;
		public DateTime RequestTime
		{
			get
			{
				return m_cachedRequestTime.Value;
			}
		}

		public string RequestId
		{
			get
			{
				return FriendRequestRaw.request_id;
			}
		}
		
		public bool IsInvited
		{
			get
			{
				return FriendRequestRaw.is_invited;
			}
			set
			{
				FriendRequestRaw.is_invited = value;
			}
		}
		
		protected UPFriendRequest()
		{
			// The lambdas read FriendRequestRaw only when they are called, so it can still be null
			// at this point. Unlike UPEnergy, DateTime.MinValue is passed to the cache as an extra
			// argument.
			m_cachedRequestTime = new UPCachedDateTime(()=>FriendRequestRaw.request_time, x=>FriendRequestRaw.request_time = x, "FriendRequestRaw.request_time", DateTime.MinValue);
		}
		
		public UPFriendRequest(JMFriendRequest friendRaw) 
			: this()
		{
			FriendRequestRaw = friendRaw;
		}
		
		public UPFriendRequest(string userId, string name, string request_id, DateTime now, bool isInvited)
			: this()
		{
			// now is turned into text with StringConverter before the record is built.
			FriendRequestRaw = new JMFriendRequest(userId, name, StringConverter.GetInstance().DateTime2String(now), request_id, isInvited);
		}
		
		public override string ToString ()
		{
			return base.ToString () + "/" + UserId +"/" + Name + "/" + RequestId;
		}
	}
}
