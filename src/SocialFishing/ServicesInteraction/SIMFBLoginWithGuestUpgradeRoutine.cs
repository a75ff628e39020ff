/*
 * Logs in with Facebook and tries to carry an existing local guest account over to it. With no
 * stored device ID it goes straight to a plain Facebook login. Otherwise it logs in as a guest,
 * and the outcome decides the next step: upgrade the guest profile, log the guest session out and
 * fall back to Facebook login, or report an error. MakeFBLogin and the upgrade helpers write the
 * outcome into m_result or m_error, which HandleResult, IsRunning and IsLostConnection read
 * afterwards. Every nested routine runs on the shared surrogate behaviour and is awaited before
 * its Result is inspected.
 */
using System;
using System.Collections;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction
{
public class SIMFBLoginWithGuestUpgradeRoutine : ISIMRoutine
{
    public SIMFBLoginWithGuestUpgradeRoutine()
    {
        // Nested routines are started on this shared object so that this routine can yield on
        // them.
        m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
    }

    public override IEnumerator Run()
    {
        LOG.Info("SIMFBLoginWithGuestUpgradeRoutine");

        // Reset so that a rerun of the same instance reports IsRunning until a new outcome is
        // assigned.
        m_result = null;
        m_error = null;

        // A null device ID is taken to mean there is no guest account; any non-null value, even an
        // empty one, takes the guest path.
        if (LocalAccountCredentials.GetInstance().GetDeviceID() == null) // Guest profile is not exist
        {
            LOG.Info("Guest profile is not exist, so make fb login");
            yield return m_surrogateMonobehaviour.StartCoroutine(MakeFBLogin());
        }
        else // Guest profile is exist
        {
            LOG.Info("Guest profile is exist, so make guest login and try to upgrade it");

            SIMGuestLoginRoutine guestLoginRoutine = new SIMGuestLoginRoutine();
            yield return m_surrogateMonobehaviour.StartCoroutine(guestLoginRoutine.Run());

            if (guestLoginRoutine.Result == null) // Guest login is failed by some reason
            {
                LOG.Warn("Guest login failed");
                // UnsupportedProfileVersion is the only guest-login failure that ends the routine;
                // any other failure code falls back to a Facebook login.
                if (guestLoginRoutine.Error.Code == USGuestLoginError.ErrorCode.UnsupportedProfileVersion)
                {
                    m_error = new USLoginFBWithGuestUpgradeError(USLoginFBWithGuestUpgradeError.ErrorCode.UnsupportedProfileVersion,
                                                                 guestLoginRoutine.Error.ErrorDescription);
                    // Leaves before the assert at the end; m_error is already set, so IsRunning
                    // now reports false.
                    yield break;
                }
                else
                {
                    yield return m_surrogateMonobehaviour.StartCoroutine(MakeFBLogin());
                }
            }
            else if (guestLoginRoutine.Result.Profile == null) // Guest login is success but profile is not created
            {
                LOG.Warn("Guest login success but profile is not created");
                // The empty guest session is logged out before the Facebook login. The logout uses
                // the latest login event from the guest's initial events.
                yield return m_surrogateMonobehaviour.StartCoroutine(GuestLogout(FindLoginEventId(guestLoginRoutine.Result.InitialEvents)));
                yield return m_surrogateMonobehaviour.StartCoroutine(MakeFBLogin());
            }
            else // Guest login is success and we have profile
            {
                LOG.Info("Try to upgrade guest profile");
                // Looked up once and reused both as the upgrade argument and by each logout below,
                // so every call refers to the same guest login.
                string guestLoginEventId = FindLoginEventId(guestLoginRoutine.Result.InitialEvents);

                // guest profile upgrade
                Hashtable arguments = new Hashtable()
                {
                    { SIMUpgradeProfileRoutine.ForceGuestProfileUpgradeArgName, false },
                    { SIMUpgradeProfileRoutine.LoginEventIDArgName, guestLoginEventId },
                    { SIMUpgradeProfileRoutine.ProfileArgName, guestLoginRoutine.Result.Profile }
                };
                // ForceGuestProfileUpgrade is passed as false; the FBProfileAlreadyExist result is
                // handled below by logging the guest out and using a Facebook login instead.
                SIMUpgradeProfileRoutine guestUpgradeRoutine = new SIMUpgradeProfileRoutine(arguments);
                yield return m_surrogateMonobehaviour.StartCoroutine(guestUpgradeRoutine.Run());

                if (guestUpgradeRoutine.Result == null) // Guest profile upgrading failed
                {
                    // profile already exist
                    if (guestUpgradeRoutine.Error.Code == USGuestProfileUpgradeError.ErrorCode.FBProfileAlreadyExist)
                    {
                        LOG.Info("FB profile is already exist, so make guest logout and make fb login");
                        // Logout comes first, so the guest session is closed before the Facebook
                        // session is opened.
                        yield return m_surrogateMonobehaviour.StartCoroutine(GuestLogout(guestLoginEventId));
                        yield return m_surrogateMonobehaviour.StartCoroutine(MakeFBLogin());
                    }
                    // guest reauth failed
                    else if (guestUpgradeRoutine.Error.Code == USGuestProfileUpgradeError.ErrorCode.GuestReAuthFailed)
                    {
                        LOG.Info("Guest profile upgrading failed, and guest reloging is also failed, so just try fb login");
                        // There is no guest logout on this path, unlike the other fallbacks.
                        yield return m_surrogateMonobehaviour.StartCoroutine(MakeFBLogin());
                    }
                    else
                    {
                        // For any other upgrade error, the guest session is closed and the error
                        // is reported, with no Facebook login attempt.
                        yield return m_surrogateMonobehaviour.StartCoroutine(GuestLogout(guestLoginEventId));
                        OnGuestProfileUpgradeFailed(guestUpgradeRoutine.Error);
                    }
                }
                else // Guest profile upgrading success
                {
                    // Success takes the upgraded profile as the login result.
                    OnGuestProfileUpgradeSuccess(guestUpgradeRoutine.Result);
                }
            }
        }

        // Holds after every branch that reaches this point, since each one ends in MakeFBLogin or
        // in an upgrade helper, and each of those assigns one field.
        IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
    }

    public override void HandleResult(object resultHandler, object errorHandler)
    {
        CheckHandlers(resultHandler, typeof(System.Action<USLoginFBWithGuestUpgradeResult>));
        CheckHandlers(errorHandler, typeof(System.Action<USLoginFBWithGuestUpgradeError>));

        // When neither field is set, no outcome was produced; that case is reported as
        // UnknownError instead of calling the result handler.
        if (m_result != null && m_error == null)
        {
            LOG.Info("Request success");
            (resultHandler as System.Action<USLoginFBWithGuestUpgradeResult>)(m_result);
        }
        else if (m_result == null && m_error == null)
        {
            LOG.Error("Result and error objects are null");
            (errorHandler as System.Action<USLoginFBWithGuestUpgradeError>)(new USLoginFBWithGuestUpgradeError(USLoginFBWithGuestUpgradeError.ErrorCode.UnknownError));
        }
        else
        {
            LOG.Warn("Request failed: " + m_error.Code);
            (errorHandler as System.Action<USLoginFBWithGuestUpgradeError>)(m_error);
        }
    }

    public override void HandleLostConnectionError(object errorHandler)
    {
        // This reports UnknownError, not a LostConnection code.
        CheckHandlers(errorHandler, typeof(System.Action<USLoginFBWithGuestUpgradeError>));
        LOG.Info("HandleLostConnectionError");
        (errorHandler as System.Action<USLoginFBWithGuestUpgradeError>)(new USLoginFBWithGuestUpgradeError(USLoginFBWithGuestUpgradeError.ErrorCode.UnknownError));
    }

    public override bool IsRunning()
    {
        // Stays true until Run assigns one of the two fields, including before Run has been
        // started.
        return m_result == null && m_error == null;
    }

    public override bool IsSessionExpired()
    {
        return false;
    }

    public override bool IsLostConnection()
    {
        // Only a LostConnection code in m_error counts; that code comes from whichever step's
        // error was wrapped.
        return (m_error != null) && (m_error.Code == USLoginFBWithGuestUpgradeError.ErrorCode.LostConnection);
    }

    /// <summary>
    /// Wraps SIMFBLoginRoutine. Its result becomes m_result on success; otherwise its Error is
    /// converted into m_error. Either way this coroutine assigns exactly one field.
    /// </summary>
    private IEnumerator MakeFBLogin()
    {
        SIMFBLoginRoutine fbLoginRoutine = new SIMFBLoginRoutine();
        yield return m_surrogateMonobehaviour.StartCoroutine(fbLoginRoutine.Run());

        if (fbLoginRoutine.Result != null)
        {
            m_result = new USLoginFBWithGuestUpgradeResult(fbLoginRoutine.Result);
        }
        else
        {
            m_error = new USLoginFBWithGuestUpgradeError(fbLoginRoutine.Error);
        }
    }

    /// <summary>
    /// Awaits the logout but ignores its outcome, so a failed logout does not stop the Facebook
    /// login that follows it.
    /// </summary>
    private IEnumerator GuestLogout(string loginEventId)
    {
        Hashtable arguments = new Hashtable() { { SIMGuestLogoutRoutine.LoginEventIDArgName, loginEventId } };
        SIMGuestLogoutRoutine guestLogoutRoutine = new SIMGuestLogoutRoutine(arguments);
        yield return m_surrogateMonobehaviour.StartCoroutine(guestLogoutRoutine.Run());
    }

    private string FindLoginEventId(UPEvent[] events)
    {
        UPEvent loginEvent = null;
        System.DateTime loginEventTime = System.DateTime.MinValue;

        // Keeps only LoginEvent entries and casts each one to UPLoginEvent; a null events array
        // makes Array.FindAll throw ArgumentNullException.
        UPLoginEvent[] logins = System.Array.ConvertAll(System.Array.FindAll(events, x => x.Type == UPEvent.EventType.LoginEvent), x => (UPLoginEvent)x);
        foreach(UPLoginEvent loginEventCast in logins)
        {
            // The strict comparison keeps the latest time, and the first event on a tie. For
            // example, times 10:00, 10:05 and 10:05 select the first 10:05 event. An event stamped
            // DateTime.MinValue is never chosen.
            if (loginEventTime < loginEventCast.Time)
            {
                loginEventTime = loginEventCast.Time;
                loginEvent = loginEventCast;
            }
        }

        // With no login events, the empty string is returned and still passed on to the upgrade
        // and logout requests.
        if (loginEvent == null)
        {
            LOG.Error("Login event has not been found");
            return string.Empty;
        }

        return loginEvent.ID;
    }

    private void OnGuestProfileUpgradeSuccess(USGuestProfileUpgradeResult result)
    {
        LOG.Info("OnGuestProfileUpgradeSuccess");
        if (result != null)
        {
            // The user ID and name both come from the upgraded profile, and the last constructor
            // argument is true on this path.
            m_result = new USLoginFBWithGuestUpgradeResult(result.Profile.UserId, result.Profile, result.InitialProfileVersion, result.InitialEvents,
                                                       result.Profile.Profile.Name, true);
            return;
        }
        else
        {
            LOG.Error("USGuestProfileUpgradeResult is unexpectedly null");
            m_error = new USLoginFBWithGuestUpgradeError(USLoginFBWithGuestUpgradeError.ErrorCode.UnknownError);
            return;
        }
    }

    private void OnGuestProfileUpgradeFailed(USGuestProfileUpgradeError error)
    {
        LOG.Info("OnGuestProfileUpgradeFailed");
        // A null error still produces an m_error, so this path never ends with both fields null.
        if (error != null)
        {
            m_error = new USLoginFBWithGuestUpgradeError(error);
            return;
        }
        else
        {
            LOG.Error("USGuestProfileUpgradeError is unexpectedly null");
            m_error = new USLoginFBWithGuestUpgradeError(USLoginFBWithGuestUpgradeError.ErrorCode.UnknownError);
            return;
        }
    }

    /// <summary>
    /// The outcome fields, assigned during Run and read by HandleResult and the Is* queries.
    /// </summary>
    private USLoginFBWithGuestUpgradeResult m_result;
    private USLoginFBWithGuestUpgradeError m_error;

	private SurrogateMonobehaviour m_surrogateMonobehaviour;

	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMFBLoginWithGuestUpgradeRoutine));
}
}
