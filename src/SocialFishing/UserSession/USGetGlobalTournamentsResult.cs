/*
 * Wraps the tournaments array returned by the request, storing the reference as given with no
 * copy.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGetGlobalTournamentsResult
    {
        public USGetGlobalTournamentsResult(UPGlobalTournament[] tournaments)
        {
            Tournaments = tournaments;
        }

        public UPGlobalTournament[] Tournaments { get; private set; }
    }
}
