/*
 * Error from fetching the Facebook profile, with a code and an optional description. One
 * constructor maps a GraphRequestError onto these codes.
 */
namespace SocialFishing.UserSession
{
    public class USObtainFBProfileError
    {
        public enum ErrorCode
        {
            UnknownError,
            TokenExpired,
            PasswordWasChanged,
            LostConnection
        };

        /// <summary>
        /// The logger is used only to report graph codes that have no matching code here.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(USObtainFBProfileError));

        public ErrorCode Code { get; protected set; }
        public string ErrorDescription { get; protected set; }

        public USObtainFBProfileError(ErrorCode code)
        {
            Code = code;
        }

        public USObtainFBProfileError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Keeps the graph error's description and maps its code. NetworkError becomes
        /// LostConnection, while PasswordWasChanged, TokenExpired and UnknownError keep their
        /// meaning. Denieded and any unlisted code are logged and become UnknownError.
        /// </summary>
        public USObtainFBProfileError(GraphRequestError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case GraphRequestError.ErrorCode.NetworkError:
                    Code = USObtainFBProfileError.ErrorCode.LostConnection;
                    break;
                case GraphRequestError.ErrorCode.PasswordWasChanged:
                    Code = USObtainFBProfileError.ErrorCode.PasswordWasChanged;
                    break;
                case GraphRequestError.ErrorCode.TokenExpired:
                    Code = USObtainFBProfileError.ErrorCode.TokenExpired;
                    break;
                case GraphRequestError.ErrorCode.UnknownError:
                    Code = USObtainFBProfileError.ErrorCode.UnknownError;
                    break;
                // Denieded has no counterpart among these codes, so it is logged as unexpected
                // before being treated as unknown.
                case GraphRequestError.ErrorCode.Denieded:
                    LOG.Error("Unexpected Denieded error code");
                    Code = USObtainFBProfileError.ErrorCode.UnknownError;
                    break;
                default:
                    LOG.Error("Unexpected graph request code: " + error.Code);
                    Code = USObtainFBProfileError.ErrorCode.UnknownError;
                    break;
            }
        }
    }
}
