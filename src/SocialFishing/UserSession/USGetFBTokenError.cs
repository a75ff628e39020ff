/*
 * Error raised while obtaining a Facebook token. It holds a code and an optional description.
 */
namespace SocialFishing.UserSession
{
    public class USGetFBTokenError
    {
        public enum ErrorCode
        {
            UnknownError,
            ParsingError,
            LostConnection,
            UserCancelled,
        }

        // Constructors
        public USGetFBTokenError(ErrorCode code)
        {
            Code = code;
        }

        public USGetFBTokenError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Classifies a login failure message. Network errors are checked first, then text
        /// containing "cancelled" in any letter case; for example, "User Cancelled" becomes
        /// UserCancelled. This constructor does not store the text, so ErrorDescription stays null.
        /// </summary>
        public USGetFBTokenError(string errorDescription)
        {
            if (FBRequestsHelper.IsNetworkErrorDescription(errorDescription))
                Code = ErrorCode.LostConnection;
            else if (errorDescription.ToLower().Contains("cancelled"))
                Code = ErrorCode.UserCancelled;
            else
                Code = ErrorCode.UnknownError;
        }

        // Public variables
        public ErrorCode Code { get; protected set; }
        public string ErrorDescription { get; protected set; }
    }
}
