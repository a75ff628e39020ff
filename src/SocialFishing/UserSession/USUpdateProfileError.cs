/*
 * Error from a profile update, carrying a code, an optional description and which kind of session
 * broke.
 */
namespace SocialFishing.UserSession
{
    public class USUpdateProfileError
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(USUpdateProfileError));

        public enum ErrorCode
        {
            UnknownError,
            ProfileUpdatedOnAnotheDevice,
            SessionExpired,
            LostConnection
        }

        public enum SessionType
        {
            Unknown,
            Facebook,
            Guest,
        }

        public ErrorCode Code { get; private set; }
        public string ErrorDescription { get; private set; }
        /// <summary>
        /// This stays Unknown unless the three-argument constructor sets it.
        /// </summary>
        public SessionType BrokenSessionType { get; private set; }

        public USUpdateProfileError(ErrorCode code) {
            Code = code;
            BrokenSessionType = SessionType.Unknown;
        }

        public USUpdateProfileError(ErrorCode code, string errorDescription, SessionType brokenSessionType) {
            Code = code;
            ErrorDescription = errorDescription;
            BrokenSessionType = brokenSessionType;
        }

        /// <summary>
        /// Maps server codes as follows. NotAuthorized becomes SessionExpired, LostConnection stays
        /// LostConnection, and Unknown becomes UnknownError. Any unlisted code also becomes
        /// UnknownError and is logged. BrokenSessionType keeps its default value, Unknown, the
        /// first enum member.
        /// </summary>
        public USUpdateProfileError(global::ServerAPIManager.ErrorCode serverErrorCode)
        {
            switch (serverErrorCode)
            {
                case global::ServerAPIManager.ErrorCode.Unknown:
                    Code = ErrorCode.UnknownError;
                    break;
                case global::ServerAPIManager.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case global::ServerAPIManager.ErrorCode.NotAuthorized:
                    Code = ErrorCode.SessionExpired;
                    break;
                default:
                    Code = ErrorCode.UnknownError;
                    LOG.Error("Unexpected server error: " + serverErrorCode);
                    break;
            }
        }
    }
}
