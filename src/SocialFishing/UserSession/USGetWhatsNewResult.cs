/*
 * Holds the what's-new events array exactly as given, with no copy and no null check.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGetWhatsNewResult
    {
        public USGetWhatsNewResult(UPWhatsNewEvent[] news)
        {
            News = news;
        }

        public UPWhatsNewEvent[] News { get; private set; }
    }
}
