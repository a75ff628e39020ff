/*
 * Error for starting a global tournament that adds no logic. Every constructor forwards its
 * arguments unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USStartGlobalTournamentError : USBaseSessionalRequestError
    {
        public USStartGlobalTournamentError(ErrorCode code) : base(code)
        {
        }

        public USStartGlobalTournamentError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USStartGlobalTournamentError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
