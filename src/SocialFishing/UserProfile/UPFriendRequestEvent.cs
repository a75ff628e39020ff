/*
 * Holds the sender id, name and request id for a friend-request event. Create builds a raw event
 * of the FriendRequestEvent type from those values and passes it through the normal constructor.
 * FacebookID derives a bare id from UserID.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
    public class UPFriendRequestEvent : UPEvent
    {
        public UPFriendRequestEvent(JMEvent eventRaw) : base(eventRaw)
        {
            UserID = eventRaw.@params.user_id;
            UserName = eventRaw.@params.user_name;
            RequestId = eventRaw.@params.request_id;
        }

        public static UPFriendRequestEvent Create(String userID, String userName, String requestId)
        {
            JMEvent eventRaw = new JMEvent() 
            { 
                type = (Int32)UPEvent.EventType.FriendRequestEvent, 
                @params = new JMEventParams() 
                { 
                    user_id = userID, 
                    user_name = userName, 
                    request_id = requestId
                } 
            };
            return new UPFriendRequestEvent(eventRaw);
        }

        public String FacebookID
        {
            get
            {
                // Strips every occurrence of the configured prefix. A null UserID, which is
                // possible through Create, throws here.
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

        public String RequestId
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // Appends id, name and request id with slash separators after the base text.
            return base.ToString() + "/" + UserID + "/" + UserName + "/" + RequestId;
        }
    }
}
