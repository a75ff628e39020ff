/*
 * Reports a Facebook login that may include a guest upgrade as one ErrorCode plus a description.
 * Its converters accept a raw server code, a USGuestProfileUpgradeError or a USFBLoginError. The
 * Facebook-login mapping keeps each code's name, while the upgrade mapping narrows several upgrade
 * failures to UnknownError. Any source code without a case is logged and also becomes
 * UnknownError.
 */
using SocialFishing.UserProfile;
using UnityEngine;

namespace SocialFishing.UserSession
{
    public class USLoginFBWithGuestUpgradeError
    {
        /// <summary>
        /// Logger used only in the default branches.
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

        public ErrorCode Code { get; private set; }
        public string ErrorDescription { get; private set; }

        public USLoginFBWithGuestUpgradeError(ErrorCode code)
        {
            Code = code;
        }

        public USLoginFBWithGuestUpgradeError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// No description is set. Only LostConnection and Unknown have cases, so NotAuthorized and
        /// any other server code are logged as unexpected.
        /// </summary>
        public USLoginFBWithGuestUpgradeError(ServerAPIManager.ErrorCode serverErrorCode)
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

        /// <summary>
        /// Copies the description. The upgrade's InitialEvents are not carried over, because this
        /// type has no field for them.
        /// </summary>
        public USLoginFBWithGuestUpgradeError(USGuestProfileUpgradeError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USGuestProfileUpgradeError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USGuestProfileUpgradeError.ErrorCode.UnsupportedProfileVersion:
                    Code = ErrorCode.UnsupportedProfileVersion;
                    break;
                case USGuestProfileUpgradeError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                // A cancelled Facebook authorization inside the upgrade is reported as a plain
                // UserCancelled.
                case USGuestProfileUpgradeError.ErrorCode.FBAuthCancelled:
                    Code = ErrorCode.UserCancelled;
                    break;
                // Session expiry and Facebook auth failure both end as UnknownError here, so this
                // converter never produces TokenExpired.
                case USGuestProfileUpgradeError.ErrorCode.SessionExpired:
                    Code = ErrorCode.UnknownError;
                    break;
                case USGuestProfileUpgradeError.ErrorCode.FBAuthFailed:
                    Code = ErrorCode.UnknownError;
                    break;
                // FBProfileAlreadyExist and GuestReAuthFailed have no case and arrive here, where
                // they are logged and mapped to UnknownError.
                default:
                    LOG.Error("Unexpected GuestProfileUpgrade error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        /// <summary>
        /// Every named USFBLoginError code has a case with the same name, so only a value outside
        /// the named set reaches the default branch.
        /// </summary>
        public USLoginFBWithGuestUpgradeError(USFBLoginError error)
        {
            ErrorDescription = error.ErrorDescription;
            switch (error.Code)
            {
                case USFBLoginError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USFBLoginError.ErrorCode.ProfilePreparationError:
                    Code = ErrorCode.ProfilePreparationError;
                    break;
                case USFBLoginError.ErrorCode.TokenExpired:
                    Code = ErrorCode.TokenExpired;
                    break;
                case USFBLoginError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                case USFBLoginError.ErrorCode.UnsupportedProfileVersion:
                    Code = ErrorCode.UnsupportedProfileVersion;
                    break;
                case USFBLoginError.ErrorCode.UserCancelled:
                    Code = ErrorCode.UserCancelled;
                    break;
                default:
                    Code = ErrorCode.UnknownError;
                    LOG.Error("Unexpected server error: " + error.Code);
                    break;
            }
        }
    }
}
