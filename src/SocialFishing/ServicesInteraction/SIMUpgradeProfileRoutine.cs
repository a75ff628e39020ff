/*
 * Upgrades a guest account to an FB-linked account through a chain of nested routines. Each
 * routine is started through the surrogate MonoBehaviour and awaited before the next begins. The
 * chain obtains the FB token, then the FB profile, optionally checks that no account exists for
 * that FB id, logs the guest out, logs in to the server with the token, and finally pushes a
 * merged profile. Result and Error hold the shared outcome, and each failing step sets Error and
 * ends Run. The two failures that can follow the guest logout first log the guest back in and
 * attach that session's initial events to the error. Earlier failures leave the guest session as
 * it was.
 */
using System.Collections;
using log4net;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ServicesInteraction {

    public class SIMUpgradeProfileRoutine : ISIMRoutine {
        #region Public properties

        /// <summary>
        /// Set only at the end of a fully successful Run, just before the device id is forgotten.
        /// </summary>
        public USGuestProfileUpgradeResult Result {
            get;
            private set;
        }

        /// <summary>
        /// Set by whichever step fails. The first failure ends Run, so only one step's error is
        /// ever recorded.
        /// </summary>
        public USGuestProfileUpgradeError Error {
            get;
            private set;
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// profile is the guest's current UPUser, whose data is merged into the new account.
        /// forceGuestProfileUpgrade skips the existing-account check. loginEventID is handed to the
        /// guest logout.
        /// </summary>
        public SIMUpgradeProfileRoutine(Hashtable arguments) {
            CheckArgument(arguments, ProfileArgName, typeof(UPUser));
            CheckArgument(arguments, ForceGuestProfileUpgradeArgName, typeof(bool));
            CheckArgument(arguments, LoginEventIDArgName, typeof(string));

            m_profile = (UPUser)arguments[ProfileArgName];
            m_forceGuestProfileUpgrade = (bool)arguments[ForceGuestProfileUpgradeArgName];
            m_loginEventID = string.Copy((string)arguments[LoginEventIDArgName]);
            m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
        }

        #endregion

        #region Public static properties

        public static string ProfileArgName {
            get { return "profile"; }
        }

        public static string ForceGuestProfileUpgradeArgName {
            get { return "forceGuestProfileUpgrade"; }
        }

        public static string LoginEventIDArgName {
            get { return "loginEventID"; }
        }

        #endregion

        #region ISIMRoutine implementation

        public override IEnumerator Run() {
            LOG.Info("SIMUpgradeProfileRoutine");
            // Clearing both fields keeps IsRunning true for the whole chain, which can span many
            // frames.
            Result = null;
            Error = null;

            LOG.Info("ObtainFBToken");
            SIMGetFBTokenRoutine getFBTokenRoutine = new SIMGetFBTokenRoutine();
            // Yielding the started coroutine waits for the nested routine to finish before its
            // Result is read. Every later step follows the same pattern.
            yield return m_surrogateMonobehaviour.StartCoroutine(getFBTokenRoutine.Run());
            // A null Result marks failure. OnGetFBTokenFailed turns the nested error, or its
            // absence, into this routine's Error.
            if (getFBTokenRoutine.Result == null) {
                OnGetFBTokenFailed(getFBTokenRoutine.Error);
                yield break;
            }

            LOG.Info("ObtainFBProfile");
            SIMObtainFBProfileRoutine obtainFBProfileRoutine = new SIMObtainFBProfileRoutine();
            yield return m_surrogateMonobehaviour.StartCoroutine(obtainFBProfileRoutine.Run());
            if (obtainFBProfileRoutine.Result == null) {
                OnObtainFBProfileFailed(obtainFBProfileRoutine.Error);
                yield break;
            }

            // Relogin is needed for saving facebook Token to server, in previous routines token has been get by client
            if (!m_forceGuestProfileUpgrade) {
                LOG.Info("IsUserExist");
                Hashtable arguments = new Hashtable();
                arguments.Add(SIMIsUserExistRoutine.UserIdArgName, "fbk:" + obtainFBProfileRoutine.Result.UserFBID);
                SIMIsUserExistRoutine isUserExistRoutine = new SIMIsUserExistRoutine(arguments);
                yield return m_surrogateMonobehaviour.StartCoroutine(isUserExistRoutine.Run());
                if (isUserExistRoutine.Result == null) {
                    OnIsUserExistFailed(isUserExistRoutine.Error);
                    yield break;
                }
                // An existing account yields FBProfileAlreadyExist and stops Run before the guest
                // is logged out.
                if (isUserExistRoutine.Result.IsUserExist) {
                    LOG.Info("FB profile already exist");
                    Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.FBProfileAlreadyExist);
                    yield break;
                }
            }

            LOG.Info("Logout");
            Hashtable logoutArguments = new Hashtable();
            logoutArguments.Add(SIMGuestLogoutRoutine.LoginEventIDArgName, m_loginEventID);

            SIMGuestLogoutRoutine LogoutRoutine = new SIMGuestLogoutRoutine(logoutArguments);
            yield return m_surrogateMonobehaviour.StartCoroutine(LogoutRoutine.Run());
            if (LogoutRoutine.Result == null) {
                LOG.Error("Guest logout has been failed during guest profile upgrading");
                // There're no error/recovery handling here: everything seems ok
            }

            LOG.Info("ServerFBLogin");
            Hashtable serverFBLoginArguments = new Hashtable();
            // The token from the first step is used for the server login. The FB profile from the
            // second step supplies only the user id for the existence check and the name below.
            serverFBLoginArguments.Add(SIMServerFBLoginRoutine.TokenArgName, getFBTokenRoutine.Result.Token);

            SIMServerFBLoginRoutine serverFBLoginRoutine = new SIMServerFBLoginRoutine(serverFBLoginArguments);
            yield return m_surrogateMonobehaviour.StartCoroutine(serverFBLoginRoutine.Run());
            if (serverFBLoginRoutine.Result == null) {
                // The failure handler is itself a coroutine that logs the guest back in. It is
                // awaited, so Error is set before yield break.
                yield return m_surrogateMonobehaviour.StartCoroutine(OnServerFBLoginFailed(serverFBLoginRoutine.Error));
                yield break;
            }

            // Prepare profile info for syncroniztion with the server
            UPUser serverNewProfile = serverFBLoginRoutine.Result.Profile;
            // When the login returns no profile, a new UPUser is built from the returned user id,
            // so the merge below always has a target.
            if(serverNewProfile == null) {
                serverNewProfile = new UPUser(serverFBLoginRoutine.Result.UserId);
            }
            // The guest's profile data is copied onto the server profile. The name is assigned
            // afterwards, so the FB name, or a localized placeholder when FB gave none, takes
            // precedence over any name copied here.
            serverNewProfile.UpdateProfile(m_profile.Profile);
            serverNewProfile.Profile.AgeRange = m_profile.Profile.AgeRange;
            serverNewProfile.Profile.Gender = m_profile.Profile.Gender;
            if (obtainFBProfileRoutine.Result.NameFromFB == null) {
                serverNewProfile.Profile.Name = Localization.Translate("IDS_GUEST_PROFILE_INCOGNITO");
            } else {
                serverNewProfile.Profile.Name = obtainFBProfileRoutine.Result.NameFromFB;
            }

            LOG.Info("UpdateProfile");
            Hashtable updateProfileArguments = new Hashtable();
            updateProfileArguments.Add(SIMUpdateProfileRoutine.UserIdArgName, serverFBLoginRoutine.Result.UserId);
            // The merged profile is sent as JSON under the new account's user id, not the guest's.
            updateProfileArguments.Add(SIMUpdateProfileRoutine.ProfileArgName, ProfileDeserializer.GetInstance().SerializeProfile2JSON(serverNewProfile));
            SIMUpdateProfileRoutine updateProfileRoutine = new SIMUpdateProfileRoutine(
                updateProfileArguments);
            yield return m_surrogateMonobehaviour.StartCoroutine(updateProfileRoutine.Run());
            if (!updateProfileRoutine.Result.HasValue) {
                // A failed profile update takes the same relogin path as a failed FB login.
                yield return m_surrogateMonobehaviour.StartCoroutine(OnUpdateProfileRoutineFailed(updateProfileRoutine.Error));
                yield break;
            }

            LOG.Info("ServerFBLogin success");
            // The initial profile version from the login is used when present; otherwise the guest
            // profile's format version is used.
            UPVersion initialProfileVersion = serverFBLoginRoutine.Result.InitialProfileVersion;
            if (initialProfileVersion == null) {
                initialProfileVersion = m_profile.Profile.FormatVersion;
            }
            Result = new USGuestProfileUpgradeResult(serverNewProfile, initialProfileVersion, USGuestProfileUpgradeResult.UpgradeStatus.Upgraded, serverFBLoginRoutine.Result.InitialEvents);
            // This line runs only after both the login and the profile update succeeded, so any
            // failed upgrade keeps the device id.
            LocalAccountCredentials.GetInstance().ForgetDeviceID();
            IxleNor.Debug.Assert((Result == null) ^ (Error == null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler) {
            CheckHandlers(resultHandler, typeof(System.Action<USGuestProfileUpgradeResult>));
            CheckHandlers(errorHandler, typeof(System.Action<USGuestProfileUpgradeError>));

            // The same three-way split as in the other routines: Result alone goes to the result
            // handler, neither set gives UnknownError, and otherwise Error is forwarded.
            if (Result != null && Error == null) {
                LOG.Info("Request success");
                ((System.Action<USGuestProfileUpgradeResult>)resultHandler).Invoke(Result);
            } else if (Result == null && Error == null) {
                LOG.Error("Result and error objects are null");
                ((System.Action<USGuestProfileUpgradeError>)errorHandler).Invoke(new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError));
            } else {
                LOG.Warn("Request failed: " + Error.Code);
                ((System.Action<USGuestProfileUpgradeError>)errorHandler).Invoke(Error);
            }
        }

        public override void HandleLostConnectionError(object errorHandler) {
            CheckHandlers(errorHandler, typeof(System.Action<USGuestProfileUpgradeError>));
            LOG.Info("HandleLostConnectionError");
            ((System.Action<USGuestProfileUpgradeError>)errorHandler).Invoke(new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError));
        }

        public override bool IsRunning() {
            // Returns true before Run starts and between any two steps of the chain.
            return Result == null && Error == null;
        }

        public override bool IsSessionExpired() {
            return Error != null && Error.Code == USGuestProfileUpgradeError.ErrorCode.SessionExpired;
        }

        public override bool IsLostConnection() {
            return Error != null && Error.Code == USGuestProfileUpgradeError.ErrorCode.LostConnection;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This and the other two synchronous failure helpers share one rule. A null nested error
        /// is logged and becomes UnknownError; otherwise it is wrapped.
        /// </summary>
        private void OnGetFBTokenFailed(USGetFBTokenError error) {
            LOG.Info("OnGetFBTokenFailed");
            if (error == null) {
                LOG.Error("USGetFBTokenError is unexpectedly null");
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError);
            } else {
                Error = new USGuestProfileUpgradeError(error);
            }
        }

        private void OnObtainFBProfileFailed(USObtainFBProfileError error) {
            LOG.Info("OnObtainFBProfileFailed");
            if (error == null) {
                LOG.Error("USObtainFBProfileError is unexpectedly null");
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError);
            } else {
                Error = new USGuestProfileUpgradeError(error);
            }
        }

        /// <summary>
        /// Runs a guest login first. If that login fails, Error is GuestReAuthFailed whatever the
        /// FB login error was. Otherwise the original error is stored together with the relogged
        /// session's InitialEvents. When the original error is null, UnknownError with string.Empty
        /// is stored with those events instead.
        /// </summary>
        private IEnumerator OnServerFBLoginFailed(USFBLoginError error) {
            LOG.Info("OnServerFBLoginFailed");
            LOG.Info("ReloginGuest");
            SIMGuestLoginRoutine loginRoutine = new SIMGuestLoginRoutine();
            yield return m_surrogateMonobehaviour.StartCoroutine(loginRoutine.Run());
            if (loginRoutine.Result == null) {
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.GuestReAuthFailed);
            } else if (error == null) {
                LOG.Error("OnServerFBLoginFailed is unexpectedly null");
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError, string.Empty, loginRoutine.Result.InitialEvents);
            } else {
                Error = new USGuestProfileUpgradeError(error, loginRoutine.Result.InitialEvents);
            }
        }

        private void OnIsUserExistFailed(USIsUserExistError error) {
            LOG.Info("OnIsUserExistFailed");
            if (error == null) {
                LOG.Error("USIsUserExistError is unexpectedly null");
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError);
            } else {
                Error = new USGuestProfileUpgradeError(error);
            }
        }

        /// <summary>
        /// Applies the same relogin-and-wrap logic as OnServerFBLoginFailed to the profile update
        /// error.
        /// </summary>
        private IEnumerator OnUpdateProfileRoutineFailed(USUpdateProfileError error) {
            LOG.Info("OnUpdateProfileRoutineFailed");
            LOG.Info("ReloginGuest");
            SIMGuestLoginRoutine loginRoutine = new SIMGuestLoginRoutine();
            yield return m_surrogateMonobehaviour.StartCoroutine(loginRoutine.Run());
            if (loginRoutine.Result == null) {
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.GuestReAuthFailed);
            } else if (error == null) {
                LOG.Error("USUpdateProfileError is unexpectedly null");
                Error = new USGuestProfileUpgradeError(USGuestProfileUpgradeError.ErrorCode.UnknownError, string.Empty, loginRoutine.Result.InitialEvents);
            } else {
                Error = new USGuestProfileUpgradeError(error, loginRoutine.Result.InitialEvents);
            }
        }
        #endregion
        #region Private/protected fields
        private static ILog LOG = LogManager.GetLogger(typeof(SIMUpgradeProfileRoutine));

        /// <summary>
        /// The guest profile, read for the merge and as the fallback initial profile version.
        /// </summary>
        private UPUser m_profile;
        /// <summary>
        /// When true, the existing-account check is skipped and the chain goes straight to the
        /// logout.
        /// </summary>
        private bool m_forceGuestProfileUpgrade;
        private string m_loginEventID;

        /// <summary>
        /// Starts every nested routine, including the guest relogin coroutines.
        /// </summary>
        private SurrogateMonobehaviour m_surrogateMonobehaviour;
        #endregion
    }
}
