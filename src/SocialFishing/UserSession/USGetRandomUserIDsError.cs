/*
 * Error for the random user ID request that adds no logic. Every constructor forwards its
 * arguments unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetRandomUserIDsError : USBaseSessionalRequestError
    {
        public USGetRandomUserIDsError(ErrorCode code) : base(code)
        {
        }

        public USGetRandomUserIDsError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetRandomUserIDsError(ServerAPIManager.ErrorCode serverErrorCode) : base(serverErrorCode)
        {
        }
    }
}
