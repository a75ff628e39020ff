using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// A gift a friend sent: the catalog gift (GiftId, kept in itemId) and who sent it. It waits
    /// among the player's messages until accepted or thrown away.
    /// </summary>
    public class UPGiftEvent : UPEvent
    {
        public UPGiftEvent(JMEvent eventRaw) : base(eventRaw)
        {
            UserID = eventRaw.@params.user_id;
            UserName = eventRaw.@params.user_name;
            GiftId = eventRaw.@params.itemId;
        }

        public static UPGiftEvent Create(String userID, String userName, String giftId)
        {
            JMEvent eventRaw = new JMEvent()
            {
                type = (Int32)UPEvent.EventType.GiftEvent,
                @params = new JMEventParams()
                {
                    user_id = userID,
                    user_name = userName,
                    itemId = giftId
                }
            };
            return new UPGiftEvent(eventRaw);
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

        public String GiftId
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + UserID + "/" + UserName + "/" + GiftId;
        }
    }
}
