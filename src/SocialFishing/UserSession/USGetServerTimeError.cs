/*
 * Error for the server time request that forwards everything to its base. Unlike the sessional
 * errors, its base is USBaseRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetServerTimeError : USBaseRequestError
    {
        public USGetServerTimeError(ErrorCode code) : base(code)
        {
        }

        public USGetServerTimeError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetServerTimeError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
