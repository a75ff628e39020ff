/*
 * Error for closing events; each constructor passes its arguments straight to the base class.
 */
using IxleNor;

namespace SocialFishing.UserSession
{
	public class USCloseEventsError : USBaseSessionalRequestError
	{
		public USCloseEventsError(ErrorCode code)
			: base(code)
		{
		}

		public USCloseEventsError(ErrorCode code, string errorDescription)
			: base(code, errorDescription)
		{
		}
	
		public USCloseEventsError(ServerAPIManager.ErrorCode serverErrorCode)
			: base(serverErrorCode)
		{
		}
	}
}
