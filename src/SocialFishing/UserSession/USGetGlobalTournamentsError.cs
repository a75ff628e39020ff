/*
 * Error for the global tournaments request that adds no logic. Every constructor forwards its
 * arguments unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetGlobalTournamentsError : USBaseSessionalRequestError
    {
        public USGetGlobalTournamentsError(ErrorCode code) : base(code)
        {
        }

        public USGetGlobalTournamentsError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetGlobalTournamentsError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
