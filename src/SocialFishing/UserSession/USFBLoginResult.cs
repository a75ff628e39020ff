/*
 * Login result tagged LoginType.Facebook that passes the base login data through unchanged and
 * adds the name given as nameFromFB.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USFBLoginResult : USBaseLoginResult
    {
        public USFBLoginResult(string userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents, string nameFromFB) 
            : base(LoginType.Facebook, userId, profile, initialProfileVersion, initialEvents)
        {
            NameFromFB = nameFromFB;
        }

        public string NameFromFB { get; private set; }
    }
}
