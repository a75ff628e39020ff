/*
 * Holds the user id and name for a friend-removal event. Create wraps given values in a raw event
 * of the matching type, so locally made events go through the same constructor as parsed ones.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
    public class UPFriendRemoveEvent : UPEvent
    {
        public UPFriendRemoveEvent(JMEvent eventRaw) : base(eventRaw)
        {
            UserID = eventRaw.@params.user_id;
            UserName = eventRaw.@params.user_name;
        }

        public static UPFriendRemoveEvent Create(String userID, String userName)
        {
            JMEvent eventRaw = new JMEvent() { type = (Int32)UPEvent.EventType.FriendRemoveEvent, @params = new JMEventParams() { user_id = userID, user_name = userName } };
            return new UPFriendRemoveEvent(eventRaw);
        }

        public String FacebookID
        {
            get
            {
                // Removes every occurrence of the configured prefix, not only a leading one. For
                // example, with a prefix "x_", "x_42" becomes "42".
                return UserID.Replace(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_prefix"), String.Empty);
            }
        }

        public String UserID
        {
            get;
            private set;
        }

        public String UserName
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + UserID + "/" + UserName;
        }
    }
}
