/*
 * Holds the single UPGlobalTournamentRequestedFishEvent returned by the fish request, stored as
 * given.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USRequestGlobalTournamentFishResult
    {
        public USRequestGlobalTournamentFishResult(UPGlobalTournamentRequestedFishEvent evnt)
        {
            Evnt = evnt;
        }

        public UPGlobalTournamentRequestedFishEvent Evnt { get; private set; }
    }
}
