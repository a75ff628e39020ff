/*
 * Maps failures of a profiles request to its own ErrorCode, taken either from a raw server code or
 * from a USGetRandomUserIDsError. Source codes without a case are logged and become UnknownError.
 * UnsupportedVersions and ParsingError are produced only through the explicit constructors.
 */
namespace SocialFishing.UserSession
{
    public class USGetProfilesError
    {
        /// <summary>
        /// Logger used by the default branches to record codes that no case maps.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public enum ErrorCode
        {
            UnknownError,
            UnsupportedVersions,
            ParsingError,
            SessionExpired,
            LostConnection
        }

        public ErrorCode Code { get; private set; }
        public string ErrorDescription { get; private set; }

        public USGetProfilesError(ErrorCode code)
        {
            Code = code;
        }

        public USGetProfilesError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Chains to the code-only constructor, so Code starts as UnknownError before the switch
        /// overwrites it. Unlike the login errors, this constructor maps NotAuthorized, here to
        /// SessionExpired.
        /// </summary>
        public USGetProfilesError(ServerAPIManager.ErrorCode serverErrorCode)
            : this(ErrorCode.UnknownError)
        {
            switch (serverErrorCode)
            {                
                case ServerAPIManager.ErrorCode.Unknown:
                    Code = ErrorCode.UnknownError;
                    break;
                case ServerAPIManager.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case ServerAPIManager.ErrorCode.NotAuthorized:
                    Code = ErrorCode.SessionExpired;
                    break;
                default:
                    Code = ErrorCode.UnknownError;
                    LOG.Error("Unexpected server error: " + serverErrorCode);
                    break;
            }
        }

        /// <summary>
        /// Copies the random-ID error's description. A code without a case there, such as
        /// ParsingError, is logged and turned into UnknownError.
        /// </summary>
        public USGetProfilesError(USGetRandomUserIDsError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USGetRandomUserIDsError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USGetRandomUserIDsError.ErrorCode.SessionExpired:
                    Code = ErrorCode.SessionExpired;
                    break;
                case USGetRandomUserIDsError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                default:
                    LOG.Error("Unexpected GetRandomUserIDs error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }        
    }
}
