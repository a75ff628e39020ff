/*
 * Error for the promos request that adds no logic. Every constructor forwards its arguments
 * unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetPromosError : USBaseSessionalRequestError
    {
        public USGetPromosError(ErrorCode code) : base(code)
        {
        }

        public USGetPromosError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetPromosError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
