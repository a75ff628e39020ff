/*
 * Wraps a raw chat event, copying its message and converting its time string to a DateTime once,
 * in the constructor, through the shared string converter.
 */
using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPChatMessageEvent : UPEvent
    {
        public UPChatMessageEvent(JMEvent eventRaw) : base(eventRaw)
        {
            this.Message = eventRaw.@params.message;
            this.Time = IxleNor.Common.StringConverter.GetInstance().String2DateTime(eventRaw.@params.time);
        }

        public DateTime Time
        {
            get;
            private set;
        }

        public String Message
        {
            get ;
            private set ;
        }

        public override string ToString()
        {
            // Adds the message and time after the base text, separated by slashes.
            return base.ToString() + "/" + Message + "/" + Time;
        }
    }
}
