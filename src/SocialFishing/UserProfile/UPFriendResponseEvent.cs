/*
 * Holds the answer to a friend request: who replied, their name, whether they accepted, and which
 * request it answers. Create always fills the accepted flag, so events built locally never hit the
 * Value read in the constructor.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;


namespace SocialFishing.UserProfile
{
    public class UPFriendResponseEvent : UPEvent
    {
        public UPFriendResponseEvent(JMEvent eventRaw) : base(eventRaw)
        {
            UserID = eventRaw.@params.user_id;
            UserName = eventRaw.@params.user_name;
            // Value throws when a parsed event has no accepted flag. The flag has no default.
            Accepted = eventRaw.@params.accepted.Value;
            RequestId = eventRaw.@params.request_id;
        }

        public static UPFriendResponseEvent Create(String userID, String userName, Boolean isAccepted, String requestId)
        {
            JMEvent eventRaw = new JMEvent()
            {
                type = (Int32)UPEvent.EventType.FriendResponseEvent,
                @params = new JMEventParams()
                {
                    user_id = userID,
                    user_name = userName,
                    accepted = isAccepted,
                    request_id = requestId
                }
            };
            return new UPFriendResponseEvent(eventRaw);
        }

        public String FacebookID
        {
            get
            {
                // Strips every occurrence of the configured prefix from UserID to leave the bare
                // id.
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

        public Boolean Accepted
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
            // Shows all four fields, with the accepted flag printed as True or False.
            return base.ToString() + "/" + UserID + "/" + UserName + "/" + Accepted + "/" + RequestId;
        }
    }
}
