/*
 * Login result tagged LoginType.Guest that adds nothing of its own and passes every argument
 * through to the base.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGuestLoginResult : USBaseLoginResult
    {
        public USGuestLoginResult(string userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents) 
            : base(LoginType.Guest, userId, profile, initialProfileVersion, initialEvents)
        {
        }
    }
}
