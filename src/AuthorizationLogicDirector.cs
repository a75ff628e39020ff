using System;
using System.Collections;
using log4net;
using SocialFishing;
using SocialFishing.Authorization;
using SocialFishing.Common;
using SocialFishing.UserSession;
using UnityEngine;

/// <summary>
/// Drives the login scene: the social SDK starts with the first request of the services queue,
/// then the server's version is checked, the game clock set from the server's time, and the saved
/// session (guest flag or social session) logged in again; without one the login screen offers the
/// guest and the social login. A login installs the profile (UserSessionManager), raises the
/// login game event and opens the player's own fishery.
/// </summary>
public class AuthorizationLogicDirector : MonoBehaviour
{
    private static ILog LOG = LogManager.GetLogger(typeof(AuthorizationLogicDirector));

    private SessionEmergencyEventsHandler m_emergencyHandler;

    #region Unity

    private IEnumerator Start()
    {
        // The login script fills the GUI director in its own Start; one frame later it is ready.
        yield return null;

        LOG.Info("Authorization started");
        AuthorizationGUIDirector.LogicDirector = this;
        AuthorizationGUIDirector.ShowLoadingScreen();
        AuthorizationGUIDirector.ShowThrobber();
        m_emergencyHandler = new SessionEmergencyEventsHandler(AuthorizationGUIDirector.MessagesContainer);

        // The managers that wait for the login event subscribe when they are made.
        WhatsNewManager.GetInstance();
        PromoManager.GetInstance();
        LotteryManager.GetInstance();
        RecordsManager.GetInstance();
        SponsorManager.GetInstance();
        SocialFishing.Quests.QuestsManager.GetInstance();

        // The first use of the queue puts the social SDK's init in front of every request.
        ServicesInteractionManager.GetInstance().GetServerVersion(OnServerVersion, OnServerVersionError);
    }

    private void OnDestroy()
    {
        if (m_emergencyHandler != null)
        {
            m_emergencyHandler.Die();
        }
        if (AuthorizationGUIDirector.LogicDirector == this)
        {
            AuthorizationGUIDirector.LogicDirector = null;
        }
    }

    #endregion

    #region Start-up requests

    private void OnServerVersion(USGetServerVersionResult result)
    {
        LOG.Info("Server needs client version " + result.MinAllowedClientVersion);
        if (IsOlderVersion(AppVersion.SharedInstance.FullRevisionVersion, result.MinAllowedClientVersion))
        {
            ShowFatalAlert("IDS_UPDATE_REQUIRED");
            return;
        }
        ServicesInteractionManager.GetInstance().GetServerTime(OnServerTime, OnServerTimeError);
    }

    private void OnServerVersionError(USGetServerVersionError error)
    {
        LOG.Error("GetServerVersion failed: " + error.Code + " " + error.ErrorDescription);
        // A lost connection ends in the emergency handler's logout, which loads this scene anew.
        if (error.Code != USBaseRequestError.ErrorCode.LostConnection)
        {
            ShowFatalAlert("IDS_UNKNOWN_ERROR");
        }
    }

    private void OnServerTime(USGetServerTimeResult result)
    {
        LOG.Info("Server time " + result.Time);
        MainTimer.InitTimer(result.Time);
        UserSessionManager.GetInstance().AutoLogin(OnLoggedIn, OnAutoLoginError);
    }

    private void OnServerTimeError(USGetServerTimeError error)
    {
        LOG.Error("GetServerTime failed: " + error.Code + " " + error.ErrorDescription);
        // A lost connection ends in the emergency handler's logout, which loads this scene anew.
        if (error.Code != USBaseRequestError.ErrorCode.LostConnection)
        {
            ShowFatalAlert("IDS_UNKNOWN_ERROR");
        }
    }

    /// <summary>
    /// Versions compare by their numeric parts; one that cannot be read holds nobody back.
    /// </summary>
    private static bool IsOlderVersion(string version, string minVersion)
    {
        Version current, min;
        if (string.IsNullOrEmpty(minVersion) || !Version.TryParse(version, out current) || !Version.TryParse(minVersion, out min))
        {
            return false;
        }
        return current < min;
    }

    #endregion

    #region Login

    private void OnAutoLoginError(USAutoLoginError error)
    {
        LOG.Info("AutoLogin failed: " + error.Code);
        switch (error.Code)
        {
            case USAutoLoginError.ErrorCode.InvalidSavedSession:
            case USAutoLoginError.ErrorCode.LostConnection:
                ShowLoginScreen();
                break;
            case USAutoLoginError.ErrorCode.UnsupportedProfileVersion:
                ShowFatalAlert("IDS_UPDATE_REQUIRED");
                break;
            default:
                ShowFatalAlert("IDS_UNKNOWN_ERROR");
                break;
        }
    }

    private void ShowLoginScreen()
    {
        AuthorizationGUIDirector.HideThrobber();
        AuthorizationGUIDirector.ShowLoginScreen(OnFacebookLoginClicked, OnGuestLoginClicked);
    }

    private void OnGuestLoginClicked()
    {
        LOG.Info("Guest login");
        AuthorizationGUIDirector.ShowThrobber();
        UserSessionManager.GetInstance().LoginGuest(OnLoggedIn, error =>
        {
            LOG.Warn("Guest login failed: " + error.Code + " " + error.ErrorDescription);
            OnLoginError(error.Code == USGuestLoginError.ErrorCode.LostConnection, error.Code == USGuestLoginError.ErrorCode.UnsupportedProfileVersion);
        });
    }

    private void OnFacebookLoginClicked()
    {
        LOG.Info("Social login");
        AuthorizationGUIDirector.ShowThrobber();
        UserSessionManager.GetInstance().LoginFBWithGuestUpgrade(OnLoggedIn, error =>
        {
            LOG.Warn("Social login failed: " + error.Code + " " + error.ErrorDescription);
            bool backToLogin = error.Code == USLoginFBWithGuestUpgradeError.ErrorCode.LostConnection
                || error.Code == USLoginFBWithGuestUpgradeError.ErrorCode.UserCancelled
                || error.Code == USLoginFBWithGuestUpgradeError.ErrorCode.TokenExpired;
            OnLoginError(backToLogin, error.Code == USLoginFBWithGuestUpgradeError.ErrorCode.UnsupportedProfileVersion);
        });
    }

    /// <summary>
    /// A lost connection (its screens come from the emergency handler) or a cancelled sign-in
    /// leads back to the login screen; other failures end the game.
    /// </summary>
    private void OnLoginError(bool backToLoginScreen, bool unsupportedProfile)
    {
        if (backToLoginScreen)
        {
            ShowLoginScreen();
        }
        else
        {
            ShowFatalAlert(unsupportedProfile ? "IDS_UPDATE_REQUIRED" : "IDS_UNKNOWN_ERROR");
        }
    }

    private void OnLoggedIn(USBaseLoginResult result)
    {
        LOG.Info("Logged in as " + result.UserId + " (" + result.Type + ")");
        GameEventsManager.SharedInstance.OnUserLogin();
        SceneLoader.LoadManagementSceneOwnerMode();
    }

    #endregion

    private void ShowFatalAlert(string messageKey)
    {
        AuthorizationGUIDirector.HideThrobber();
        AuthorizationGUIDirector.MessagesContainer.ShowAlert(Localization.Translate(messageKey), new string[] { Localization.Translate("IDS_QUIT") },
            (int button) => AndroidNativeApp.Shared().QuitApplication());
    }
}
