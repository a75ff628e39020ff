/*
 * Error for the user-existence check. Besides forwarding a code and description to
 * USBaseSessionalRequestError, it converts a USGetProfilesError by copying its description and
 * mapping its codes onto the base ErrorCode.
 */
using UnityEngine;

namespace SocialFishing.UserSession
{
    public class USIsUserExistError : USBaseSessionalRequestError
    {
        /// <summary>
        /// Logger for profile error codes that have no case in the converter.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public USIsUserExistError(ErrorCode code) : base(code)
        {
        }

        public USIsUserExistError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        /// <summary>
        /// The base constructor sets UnknownError first, and the switch then overwrites Code.
        /// </summary>
        public USIsUserExistError(USGetProfilesError error) : base(ErrorCode.UnknownError)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USGetProfilesError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USGetProfilesError.ErrorCode.SessionExpired:
                    Code = ErrorCode.SessionExpired;
                    break;
                case USGetProfilesError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                case USGetProfilesError.ErrorCode.ParsingError:
                    Code = ErrorCode.ParsingError;
                    break;
                // Unsupported profile versions are folded into ParsingError, so both profile
                // failures read the same to the caller.
                case USGetProfilesError.ErrorCode.UnsupportedVersions:
                    Code = ErrorCode.ParsingError;
                    break;
                // Unlisted codes are logged and reported as UnknownError.
                default:
                    LOG.Error("Unexpected GetUserProfiles error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }
    }
}
