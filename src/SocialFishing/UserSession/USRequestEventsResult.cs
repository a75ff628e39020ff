/*
 * Holds the events array returned by the request exactly as given, with no copy.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USRequestEventsResult
    {
        public USRequestEventsResult(UPEvent[] events)
        {
            Events = events;
        }

        public UPEvent[] Events { get; private set; }
    }
}
