/*
 * Holds only the user id for a withdrawn friend request. Create builds a raw event of the matching
 * type for that id, and FacebookID strips the configured prefix from it.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
    public class UPFriendRequestRemoveEvent : UPEvent
    {
        public UPFriendRequestRemoveEvent(JMEvent eventRaw) : base(eventRaw)
        {
            UserID = eventRaw.@params.user_id;
        }

        public static UPFriendRequestRemoveEvent Create(String userID)
        {
            JMEvent eventRaw = new JMEvent() { type = (Int32)UPEvent.EventType.FriendRequestRemoveEvent, @params = new JMEventParams() { user_id = userID } };
            return new UPFriendRequestRemoveEvent(eventRaw);
        }

        public String FacebookID
        {
            get
            {
                // Replace removes every occurrence of the prefix. When the prefix is absent, the
                // id comes back unchanged.
                return UserID.Replace(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix"), String.Empty);
            }
        }

        public String UserID
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + UserID;
        }
    }
}
