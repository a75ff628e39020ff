/*
 * Turns a guest login failure into an ErrorCode with an optional description, either given
 * directly or converted from a server code. ProfilePreparationError and UnsupportedProfileVersion
 * come only from the explicit constructors.
 */
namespace SocialFishing.UserSession
{
    public class USGuestLoginError
    {
        /// <summary>
        /// Logger for server codes that have no case in the converting constructor.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public enum ErrorCode
        {
            ProfilePreparationError,
            UnsupportedProfileVersion,
            LostConnection,
            UnknownError
        }

        public ErrorCode Code { get; private set; }
        public string ErrorDescription { get; private set; }

        public USGuestLoginError(ErrorCode code)
        {
            Code = code;
        }

        public USGuestLoginError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// No description is set, so ErrorDescription stays null. Any server code besides
        /// LostConnection and Unknown, such as NotAuthorized, is logged and reported as
        /// UnknownError.
        /// </summary>
        public USGuestLoginError(ServerAPIManager.ErrorCode serverErrorCode)
        {
            switch (serverErrorCode)
            {
                case ServerAPIManager.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case ServerAPIManager.ErrorCode.Unknown:
                    Code = ErrorCode.UnknownError;
                    break;
                default:
                    Code = ErrorCode.UnknownError;
                    LOG.Error("Unexpected server error: " + serverErrorCode);
                    break;
            }
        }
    }
}
