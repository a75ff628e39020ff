/*
 * Error for posting a custom event that adds no logic. Every constructor forwards its arguments
 * unchanged to USBaseSessionalRequestError.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USPostCustomEventError : USBaseSessionalRequestError
    {
        public USPostCustomEventError(ErrorCode code) : base(code)
        {
        }

        public USPostCustomEventError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USPostCustomEventError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
