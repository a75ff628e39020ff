/*
 * Holds the outcome of a guest profile upgrade: the profile, its initial version, a status and the
 * initial events, all set once in the constructor.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGuestProfileUpgradeResult
    {
        /// <summary>
        /// Upgraded is the only named value this status has.
        /// </summary>
        public enum UpgradeStatus
        {
            Upgraded
        }

        public UPUser Profile { get; private set; }
        public UPVersion InitialProfileVersion { get; private set; }
        public UpgradeStatus Status { get; private set; }
        public UPEvent[] InitialEvents { get; private set; }

        public USGuestProfileUpgradeResult(UPUser profile, UPVersion initialProfileVersion, UpgradeStatus status, UPEvent[] initialEvents)
        {
            Profile = profile;
            InitialProfileVersion = initialProfileVersion;
            Status = status;
            InitialEvents = initialEvents;
        }
    }
}
