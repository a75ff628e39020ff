/*
 * Holds the profiles array exactly as given, with no copy and no null check.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGetProfilesResult
    {
        public USGetProfilesResult(UPUser[] profiles)
        {
            Profiles = profiles;
        }

        public UPUser[] Profiles { get; private set; }
    }
}
