/*
 * Logs a user in through Facebook as a chain of three coroutine steps: get a token, get the
 * Facebook profile, then send the token to the server. Run stops at the first step whose Result is
 * null. Each step runs on the shared surrogate behaviour and is awaited before the next one reads
 * its Result. At the end exactly one of Result and Error is set, and HandleResult routes whichever
 * is set to the matching callback. The three failure helpers turn each step's own error into a
 * USFBLoginError, and substitute UnknownError when a step fails without giving one.
 */
using System.Collections;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction
{
public class SIMFBLoginRoutine : ISIMRoutine
{
    /// <summary>
    /// Set only after all three steps succeed; it combines the server's data with the name read
    /// from the Facebook profile.
    /// </summary>
    public USFBLoginResult Result { get; private set; }

    public USFBLoginError Error { get; private set; }

    public SIMFBLoginRoutine()
    {
        // The routine only produces an IEnumerator, so its nested steps are started on this
        // object, which drives them.
        m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
    }

    public override IEnumerator Run()
    {
        LOG.Info("SIMFBLoginRoutine");

        // Cleared first so that a rerun of the same instance reports IsRunning until the new
        // outcome is set.
        Result = null;
        Error = null;

        // stage 1: FB authentication
        LOG.Info("ObtainFBToken");
        SIMGetFBTokenRoutine getFBTokenRoutine = new SIMGetFBTokenRoutine();
        // Yielding the started coroutine suspends Run until the token step finishes, so its Result
        // is final when it is checked below.
        yield return m_surrogateMonobehaviour.StartCoroutine(getFBTokenRoutine.Run());

        if (getFBTokenRoutine.Result == null)
        {
            OnGetFBTokenFailed(getFBTokenRoutine.Error);
            yield break;
        }

        // stage 2: obtain FB profile
        LOG.Info("ObtainFBProfile");
        SIMObtainFBProfileRoutine obtainFBProfileRoutine = new SIMObtainFBProfileRoutine();
        yield return m_surrogateMonobehaviour.StartCoroutine(obtainFBProfileRoutine.Run());

        if (obtainFBProfileRoutine.Result == null)
        {
            OnObtainFBProfileFailed(obtainFBProfileRoutine.Error);
            yield break;
        }

        // stage 3: make request to server
        LOG.Info("ServerFBLogin");
        // Only the token from stage 1 goes to the server; stage 2 adds just the Facebook name to
        // the final result.
        Hashtable arguments = new Hashtable() { { SIMServerFBLoginRoutine.TokenArgName, getFBTokenRoutine.Result.Token } };
        SIMServerFBLoginRoutine serverFBLoginRoutine = new SIMServerFBLoginRoutine(arguments);
        yield return m_surrogateMonobehaviour.StartCoroutine(serverFBLoginRoutine.Run());

        if (serverFBLoginRoutine.Result == null)
        {
            OnServerFBLoginFailed(serverFBLoginRoutine.Error);
            yield break;
        }

        LOG.Info("ServerFBLogin success");
        Result = new USFBLoginResult(serverFBLoginRoutine.Result.UserId, serverFBLoginRoutine.Result.Profile, serverFBLoginRoutine.Result.InitialProfileVersion,
                                             serverFBLoginRoutine.Result.InitialEvents, obtainFBProfileRoutine.Result.NameFromFB);

        // The XOR holds when exactly one of the two is set; the early yield break paths never
        // reach this check.
        IxleNor.Debug.Assert((Result == null) ^ (Error == null), "Result and error is set/unset together");
    }

    public override void HandleResult(object resultHandler, object errorHandler)
    {
        CheckHandlers(resultHandler, typeof(System.Action<USFBLoginResult>));
        CheckHandlers(errorHandler, typeof(System.Action<USFBLoginError>));

        // There are three cases. Success calls the result handler. Neither set means Run has
        // produced no outcome, which is reported as UnknownError. Otherwise Error is forwarded
        // with its code.
        if (Result != null && Error == null)
        {
            LOG.Info("Request success");
            (resultHandler as System.Action<USFBLoginResult>)(Result);
        }
        else if (Result == null && Error == null)
        {
            LOG.Error("Result and error objects are null");
            (errorHandler as System.Action<USFBLoginError>)(new USFBLoginError(USFBLoginError.ErrorCode.UnknownError));
        }
        else
        {
            LOG.Warn("Request failed: " + Error.Code);
            (errorHandler as System.Action<USFBLoginError>)(Error);
        }
    }

    public override void HandleLostConnectionError(object errorHandler)
    {
        // This reports UnknownError rather than a LostConnection code through the error callback.
        CheckHandlers(errorHandler, typeof(System.Action<USFBLoginError>));
        LOG.Info("HandleLostConnectionError");
        (errorHandler as System.Action<USFBLoginError>)(new USFBLoginError(USFBLoginError.ErrorCode.UnknownError));
    }

    public override bool IsRunning()
    {
        // True both before Run starts and while it is in progress, because neither property is
        // assigned until a step ends.
        return (Result == null) && (Error == null);
    }

    public override bool IsSessionExpired()
    {
        // No step of this routine maps to a session-expired state, so this is constantly false.
        return false;
    }

    public override bool IsLostConnection()
    {
        // A lost connection is recognised only from the code in Error; for stages 1 and 2 that
        // code comes from converting the step's own error.
        return (Error != null) && (Error.Code == USFBLoginError.ErrorCode.LostConnection);
    }

    private void OnGetFBTokenFailed(USGetFBTokenError error)
    {
        LOG.Info("OnGetFBTokenFailed");
        // A failed step with no error object would otherwise leave both properties null and
        // IsRunning true for good; UnknownError closes that gap.
        if (error != null)
        {
            Error = new USFBLoginError(error);
            return;
        }
        else
        {
            LOG.Error("USGetFBTokenError is unexpectedly null");
            Error = new USFBLoginError(USFBLoginError.ErrorCode.UnknownError);
            return;
        }
    }

    private void OnObtainFBProfileFailed(USObtainFBProfileError error)
    {
        LOG.Info("OnObtainFBProfileFailed");
        if (error != null)
        {
            Error = new USFBLoginError(error);
            return;
        }
        else
        {
            LOG.Error("USObtainFBProfileError is unexpectedly null");
            Error = new USFBLoginError(USFBLoginError.ErrorCode.UnknownError);
            return;
        }
    }

    private void OnServerFBLoginFailed(USFBLoginError error)
    {
        LOG.Info("OnServerFBLoginFailed");
        if (error != null)
        {
            // This error already has the right type, so the server step's error is kept as it is
            // instead of being wrapped.
            Error = error;
            return;
        }
        else
        {
            LOG.Error("OnServerFBLoginFailed is unexpectedly null");
            Error = new USFBLoginError(USFBLoginError.ErrorCode.UnknownError);
            return;
        }
    }

    private SurrogateMonobehaviour m_surrogateMonobehaviour;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMFBLoginRoutine));
}
}
