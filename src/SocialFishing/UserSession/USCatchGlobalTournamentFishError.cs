/*
 * Error for catching a fish in a global tournament; each constructor passes its arguments straight
 * to the base class.
 */
using IxleNor;

namespace SocialFishing.UserSession
{
	public class USCatchGlobalTournamentFishError : USBaseSessionalRequestError
	{
		public USCatchGlobalTournamentFishError(ErrorCode code)
			: base(code)
		{
		}

		public USCatchGlobalTournamentFishError(ErrorCode code, string errorDescription)
			: base(code, errorDescription)
		{
		}
	
		public USCatchGlobalTournamentFishError(ServerAPIManager.ErrorCode serverErrorCode)
			: base(serverErrorCode)
		{
		}
	}
}
