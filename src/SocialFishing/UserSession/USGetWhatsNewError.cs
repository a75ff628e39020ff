/*
 * Error for the what's-new request. Both enum forms in its constructors name the same inherited
 * ErrorCode, and every argument goes unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USGetWhatsNewError : USBaseSessionalRequestError
    {
        public USGetWhatsNewError(USBaseSessionalRequestError.ErrorCode code) : base(code)
        {
        }

        public USGetWhatsNewError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USGetWhatsNewError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
