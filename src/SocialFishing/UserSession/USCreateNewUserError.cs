/*
 * Error for creating a new user; each constructor passes its arguments straight to the base class.
 */
using IxleNor;

namespace SocialFishing.UserSession
{
	public class USCreateNewUserError : USBaseSessionalRequestError
	{
		public USCreateNewUserError(ErrorCode code)
			: base(code)
		{
		}
		
		public USCreateNewUserError(ErrorCode code, string errorDescription)
			: base(code, errorDescription)
		{
		}
		
		public USCreateNewUserError(ServerAPIManager.ErrorCode serverErrorCode)
			: base(serverErrorCode)
		{
		}
	}
}
