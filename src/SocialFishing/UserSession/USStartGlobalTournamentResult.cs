/*
 * Holds the single UPStartedGlobalTournamentSessionEvent returned when a tournament session
 * starts, stored as given.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USStartGlobalTournamentResult
    {
        public USStartGlobalTournamentResult(UPStartedGlobalTournamentSessionEvent evnt)
        {
            Evnt = evnt;
        }

        public UPStartedGlobalTournamentSessionEvent Evnt { get; private set; }
    }
}
