/*
 * Error for the server version request that forwards everything to its base. Unlike the sessional
 * errors, its base is USBaseRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetServerVersionError : USBaseRequestError
    {
        public USGetServerVersionError(ErrorCode code) : base(code)
        {
        }

        public USGetServerVersionError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetServerVersionError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
