/*
 * Holds the minimum allowed client and protocol versions as plain strings. Any comparison with the
 * running versions is left to the caller.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGetServerVersionResult
    {
        public USGetServerVersionResult(string minAllowedClientVersion, string minAllowedProtocolVersion)
        {
            MinAllowedClientVersion = minAllowedClientVersion;
            MinAllowedProtocolVersion = minAllowedProtocolVersion;
        }

        public string MinAllowedClientVersion { get; private set; }
        public string MinAllowedProtocolVersion { get; private set; }
    }
}
