/*
 * Converts failures from the steps of a Facebook login into one ErrorCode plus an optional
 * description. Each converting constructor switches on the source code, whether it is a server
 * code, a profile-fetch code or a token code, and maps it to the nearest login code. Any source
 * value without a case is logged through LOG and becomes UnknownError. The converters can produce
 * ProfilePreparationError, UserCancelled and TokenExpired, while UnsupportedProfileVersion is set
 * only through the explicit constructors.
 */
using SocialFishing.UserProfile;
using UnityEngine;

namespace SocialFishing.UserSession
{
    public class USFBLoginError
    {
        /// <summary>
        /// Class-level logger used only by the default branches to record source codes that no case
        /// handles.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public enum ErrorCode
        {
            ProfilePreparationError,
            UserCancelled,
            UnsupportedProfileVersion,
            LostConnection,
            UnknownError,
            TokenExpired
        }

        /// <summary>
        /// Set once in a constructor and never changed afterwards, because the setter is private.
        /// </summary>
        public ErrorCode Code { get; private set; }
        /// <summary>
        /// Stays null when the code-only or server-code constructor is used, and the converters
        /// copy it from the wrapped error.
        /// </summary>
        public string ErrorDescription { get; private set; }

        public USFBLoginError(ErrorCode code)
        {
            Code = code;
        }

        public USFBLoginError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Server errors carry no description, so ErrorDescription stays null. Only LostConnection
        /// and Unknown have cases, so a code such as NotAuthorized is logged and reported as
        /// UnknownError.
        /// </summary>
        public USFBLoginError(ServerAPIManager.ErrorCode serverErrorCode)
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

        public USFBLoginError(USObtainFBProfileError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USObtainFBProfileError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USObtainFBProfileError.ErrorCode.TokenExpired:
                    Code = ErrorCode.TokenExpired;
                    break;
                case USObtainFBProfileError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                // A changed password is reported the same way as an expired token, so callers see
                // TokenExpired for both.
                case USObtainFBProfileError.ErrorCode.PasswordWasChanged:
                    Code = ErrorCode.TokenExpired;
                    break;
                default:
                    LOG.Error("Unexpected obtain fb profile error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        public USFBLoginError(USGetFBTokenError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USGetFBTokenError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                // A token response that failed to parse is reported as ProfilePreparationError.
                case USGetFBTokenError.ErrorCode.ParsingError:
                    Code = ErrorCode.ProfilePreparationError;
                    break;
                case USGetFBTokenError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                case USGetFBTokenError.ErrorCode.UserCancelled:
                    Code = ErrorCode.UserCancelled;
                    break;
                default:
                    LOG.Error("Unexpected get fb token error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }
    }
}
