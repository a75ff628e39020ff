/*
 * Empty result of posting a custom event, which carries no data.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USPostCustomEventResult
    {
        public USPostCustomEventResult()
        {
        }
    }
}
