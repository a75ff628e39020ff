using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Carries the new version string and the list of changes taken straight from the event
    /// parameters.
    /// </summary>
    public class UPWhatsNewEvent : UPEvent
    {
        public UPWhatsNewEvent(JMEvent eventRaw) : base(eventRaw)
        {
            NewVersion = eventRaw.@params.new_version;
            NewChanges = eventRaw.@params.new_changes;
        }

        public String NewVersion
        {
            get;
            private set;
        }

        public String NewChanges
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + NewVersion + "/" + NewChanges;
        }
    }
}
