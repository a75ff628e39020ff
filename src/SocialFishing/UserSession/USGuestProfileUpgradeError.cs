/*
 * Collects failures from the steps of upgrading a guest profile to Facebook into one ErrorCode, a
 * description and, for some steps, the initial events. Each converting constructor takes one
 * step's error, copies its description and switches on its code. Any code without a case is logged
 * and becomes UnknownError. The update-profile and Facebook-login converters take initial events
 * from the caller, while the other converters set InitialEvents to null. FBProfileAlreadyExist and
 * GuestReAuthFailed are never produced by a converter, only by the explicit constructors.
 */
using SocialFishing.UserProfile;
using UnityEngine;

namespace SocialFishing.UserSession
{
    public class USGuestProfileUpgradeError
    {
        /// <summary>
        /// Logger used only in the default branches to record source codes that have no mapping.
        /// </summary>
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public enum ErrorCode
        {
            UnknownError,
            FBAuthFailed,
            FBAuthCancelled,
            FBProfileAlreadyExist,
            GuestReAuthFailed,
            UnsupportedProfileVersion,
            LostConnection,
            SessionExpired
        }

        public ErrorCode Code { get; private set; }
        public string ErrorDescription { get; private set; }
        /// <summary>
        /// Null unless it is passed to the three-argument constructor or to one of the two
        /// converters that take events.
        /// </summary>
        public UPEvent[] InitialEvents { get; private set; }

        /// <summary>
        /// Leaves both ErrorDescription and InitialEvents null.
        /// </summary>
        public USGuestProfileUpgradeError(ErrorCode code)
        {
            Code = code;
        }

        /// <summary>
        /// Sets all three fields directly, with no null check on initialEvents.
        /// </summary>
        public USGuestProfileUpgradeError(ErrorCode code, string errorDescription, UPEvent[] initialEvents)
        {
            Code = code;
            ErrorDescription = errorDescription;
            InitialEvents = initialEvents;
        }

        /// <summary>
        /// Keeps the caller's initial events together with the mapped code. LostConnection,
        /// SessionExpired and UnknownError pass through with the same meaning.
        /// </summary>
        public USGuestProfileUpgradeError(USUpdateProfileError error, UPEvent[] initialEvents)
        {
            ErrorDescription = error.ErrorDescription;
            InitialEvents = initialEvents;

            switch (error.Code)
            {
                case USUpdateProfileError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USUpdateProfileError.ErrorCode.SessionExpired:
                    Code = ErrorCode.SessionExpired;
                    break;
                case USUpdateProfileError.ErrorCode.ProfileUpdatedOnAnotheDevice:
                    Code = ErrorCode.SessionExpired; // Будем трактовать такую ошибку как SessionExpired
                    break;
                case USUpdateProfileError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                // Any USUpdateProfileError code not listed above is logged and reported as
                // UnknownError.
                default:
                    LOG.Error("Unexpected UpdateProfile error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        /// <summary>
        /// This step has no events to carry, so InitialEvents is null. LostConnection,
        /// SessionExpired and UnknownError keep their meaning.
        /// </summary>
        public USGuestProfileUpgradeError(USIsUserExistError error)
        {
            ErrorDescription = error.ErrorDescription;
            InitialEvents = null;

            switch (error.Code)
            {
                case USIsUserExistError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USIsUserExistError.ErrorCode.SessionExpired:
                    Code = ErrorCode.SessionExpired;
                    break;
                case USIsUserExistError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                // A parsing failure of the user lookup is reported as UnsupportedProfileVersion.
                case USIsUserExistError.ErrorCode.ParsingError:
                    Code = ErrorCode.UnsupportedProfileVersion;
                    break;
                default:
                    LOG.Error("Unexpected IsUserExist error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        /// <summary>
        /// Of the listed profile-fetch codes, every one except LostConnection becomes FBAuthFailed,
        /// including UnknownError, so only the description tells them apart. Only unlisted codes
        /// fall back to UnknownError.
        /// </summary>
        public USGuestProfileUpgradeError(USObtainFBProfileError error)
        {
            ErrorDescription = error.ErrorDescription;
            InitialEvents = null;

            switch (error.Code)
            {
                case USObtainFBProfileError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USObtainFBProfileError.ErrorCode.TokenExpired:
                    Code = ErrorCode.FBAuthFailed;
                    break;
                case USObtainFBProfileError.ErrorCode.UnknownError:
                    Code = ErrorCode.FBAuthFailed;
                    break;
                case USObtainFBProfileError.ErrorCode.PasswordWasChanged:
                    Code = ErrorCode.FBAuthFailed;
                    break;
                default:
                    LOG.Error("Unexpected obtain fb profile error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        /// <summary>
        /// For token failures, a parsing error becomes FBAuthFailed and a user cancel becomes
        /// FBAuthCancelled. UnknownError stays UnknownError here, unlike in the profile-fetch
        /// converter above.
        /// </summary>
        public USGuestProfileUpgradeError(USGetFBTokenError error)
        {
            ErrorDescription = error.ErrorDescription;
            InitialEvents = null;

            switch (error.Code)
            {
                case USGetFBTokenError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USGetFBTokenError.ErrorCode.ParsingError:
                    Code = ErrorCode.FBAuthFailed;
                    break;
                case USGetFBTokenError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                case USGetFBTokenError.ErrorCode.UserCancelled:
                    Code = ErrorCode.FBAuthCancelled;
                    break;
                default:
                    LOG.Error("Unexpected get fb token error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }

        /// <summary>
        /// Keeps the caller's events, maps UserCancelled to FBAuthCancelled and passes
        /// UnsupportedProfileVersion through. ProfilePreparationError has no case, so it reaches
        /// the default branch, is logged and becomes UnknownError.
        /// </summary>
        public USGuestProfileUpgradeError(USFBLoginError error, UPEvent[] initialEvents)
        {
            ErrorDescription = error.ErrorDescription;
            InitialEvents = initialEvents;

            switch (error.Code)
            {                
                case USFBLoginError.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                case USFBLoginError.ErrorCode.TokenExpired:
                    Code = ErrorCode.FBAuthFailed; // FBAuthFailed или специальный Код - трактуем одинаково.
                    break;
                case USFBLoginError.ErrorCode.UnknownError:
                    Code = ErrorCode.UnknownError;
                    break;
                case USFBLoginError.ErrorCode.UnsupportedProfileVersion:
                    Code = ErrorCode.UnsupportedProfileVersion;
                    break;
                case USFBLoginError.ErrorCode.UserCancelled:
                    Code = ErrorCode.FBAuthCancelled;
                    break;
                default:
                    LOG.Error("Unexpected USFBLoginError error code: " + error.Code);
                    Code = ErrorCode.UnknownError;
                    break;
            }
        }
    }
}
