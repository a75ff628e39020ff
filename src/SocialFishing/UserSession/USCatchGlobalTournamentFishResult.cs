/*
 * Result of catching a fish in a global tournament; it holds the event the catch produced.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
	public class USCatchGlobalTournamentFishResult
	{
		public USCatchGlobalTournamentFishResult(UPGlobalTournamentCatchedFishEvent evnt)
		{
			Evnt = evnt;
		}
		
		public UPGlobalTournamentCatchedFishEvent Evnt { get; private set; }
	}
}
