/*
 * Wraps a stored friend record, and its read-write properties pass straight through to FriendRaw.
 * A friend can be loaded from a record, created blank with IsInvited false, or copied from a
 * UPUser with starting action counts.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using IxleNor;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPFriend
	{

		public JMFriend FriendRaw { get; private set; }
		
		public string FacebookID
		{
			get
			{
				// Removes every occurrence of the catalog's fb_prefix constant from the user id.
				// An id without the prefix comes back unchanged.
				return FriendRaw.userId.Replace(CatalogManager.Shared.ConstantsManager.GetStringConstant ("const.fb_prefix"),string.Empty);
			}
		}
		
		public string UserId
		{
			get
			{
				return FriendRaw.userId;
			}
			set
			{
				FriendRaw.userId = value;
			}
		}
		
		public int Level
		{
			get
			{
				return FriendRaw.level;
			}
			set
			{
				FriendRaw.level = value;
			}
		}
		
		public int Attraction
		{
			get
			{
				return FriendRaw.attraction;
			}
			set
			{
				FriendRaw.attraction = value;
			}
		}
		
		public string Name
		{
			get
			{
				return FriendRaw.name;
			}
			set
			{
				FriendRaw.name = value;
			}
		}
		
		public int GiftActions
		{
			get
			{
				return FriendRaw.gift_actions;
			}
			set
			{
				FriendRaw.gift_actions = value;
			}
		}
		
		public int HelpActions
		{
			get
			{
				return FriendRaw.help_actions;
			}
			set
			{
				FriendRaw.help_actions = value;
			}
		}
		
		public int VisitorActions
		{
			get
			{
				return FriendRaw.visitor_actions;
			}
			set
			{
				FriendRaw.visitor_actions = value;
			}
		}
		
		public bool IsInvited
		{
			get
			{
				return FriendRaw.is_invited;
			}
			set
			{
				FriendRaw.is_invited = value;
			}
		}
		
		public UPFriend(JMFriend friendRaw)
		{
			FriendRaw = friendRaw;
		}
		
		public UPFriend ()
		{
			FriendRaw = new JMFriend();
			IsInvited = false;
		}
		
		/// <summary>
		/// Copies the user's id, name, level and attraction into a new record at this moment, so
		/// later changes to the user do not reach it. The gift, help and visitor actions start at
		/// 1, 2 and 3.
		/// </summary>
		public UPFriend (UPUser user, bool isInvited)
		{
			FriendRaw = new JMFriend();
			UserId = user.UserId;
			Name = user.Profile.Name;
			IsInvited = isInvited;
			Level = user.Profile.Level;
			Attraction = user.Profile.Attraction;
			GiftActions = 1;
			HelpActions = 2;
			VisitorActions = 3;
		}
		
		public bool IsDefaultFriend()
		{
			// A friend counts as the default one only when its user id exactly equals the
			// catalog's standard_friend_token constant. A null UserId throws here.
			return UserId.Equals(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token"));
		}
		
		public override string ToString ()
		{
			// base.ToString gives the full type name, so the output reads as that name, then
			// /id/name.
			return base.ToString () + "/" + UserId +"/" + Name;
		}
	}
}
