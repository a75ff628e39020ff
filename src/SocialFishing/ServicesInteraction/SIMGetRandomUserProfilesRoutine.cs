/*
 * Fetches the profiles of a random set of users in two server steps. The first step gets a list of
 * user IDs, limited by a count, a level range and a profile string; the second gets the profiles
 * for those IDs. The constructor checks the four arguments from a Hashtable keyed by the static
 * ArgName properties and copies them into fields. Run forwards them to the ID step, stops at the
 * first failure, and stores the outcome in m_result or m_error, which HandleResult and the Is*
 * queries read. An empty ID list ends with a successful empty result, and no profile request is
 * made.
 */
using System.Collections;
using SocialFishing.UserSession;
using SocialFishing.UserProfile;

namespace SocialFishing.ServicesInteraction
{
public class SIMGetRandomUserProfilesRoutine : ISIMRoutine
{
    /// <summary>
    /// Key names for the constructor's Hashtable; callers must use these exact strings so each
    /// entry is found.
    /// </summary>
    public static string MaxCountArgName
    {
        get
        {
            return "maxCount";
        }
    }
    
    public static string FromLevelArgName
    {
        get
        {
            return "fromLevel";
        }
    }

    public static string ToLevelArgName
    {
        get
        {
            return "toLevel";
        }
    }

    public static string ProfileArgName
    {
        get
        {
            return "profile";
        }
    }

    public SIMGetRandomUserProfilesRoutine(Hashtable arguments)
    {
        // Each entry is passed to CheckArgument with its expected type before the casts below;
        // unboxing a missing entry to int would throw.
        CheckArgument(arguments, MaxCountArgName, typeof(int));
        CheckArgument(arguments, FromLevelArgName, typeof(int));
        CheckArgument(arguments, ToLevelArgName, typeof(int));
        CheckArgument(arguments, ProfileArgName, typeof(string));

        m_maxCount = (int)arguments[MaxCountArgName];
        m_fromLevel = (int)arguments[FromLevelArgName];
        m_toLevel = (int)arguments[ToLevelArgName];
        m_profile = (string)arguments[ProfileArgName];

        // Both nested steps are started on this shared object so that Run can yield on them.
        m_surrogateMonobehaviour = SurrogateMonobehaviour.GetSurrogateMonobehaviour();
    }

    public override IEnumerator Run()
    {
        LOG.Info("SIMGetRandomUserProfilesRoutine");

        // Reset so that the same instance reports IsRunning again when it is rerun.
        m_result = null;
        m_error = null;

        // stage 1: getting user ids
        LOG.Info("GetRandomUserIDs");
        // The stored parameters are re-keyed under the ID step's own ArgName properties.
        Hashtable arguments = new Hashtable
        {
            { SIMGetRandomUserIDsRoutine.MaxCountArgName, m_maxCount },
            { SIMGetRandomUserIDsRoutine.FromLevelArgName, m_fromLevel },
            { SIMGetRandomUserIDsRoutine.ToLevelArgName, m_toLevel },
            { SIMGetRandomUserIDsRoutine.ProfileArgName, m_profile }
        };
        SIMGetRandomUserIDsRoutine getRandomUserIDsRoutine = new SIMGetRandomUserIDsRoutine(arguments);
        yield return m_surrogateMonobehaviour.StartCoroutine(getRandomUserIDsRoutine.Run());

        if (getRandomUserIDsRoutine.Result == null)
        {
            OnGetRandomUserIDsFailed(getRandomUserIDsRoutine.Error);
            yield break;
        }
        else if (getRandomUserIDsRoutine.Result.UserIDs.Length == 0)
        {
            // An empty ID array counts as success: a zero-length UPUser array is stored, so
            // callers get an empty result instead of an error, and no profile request is sent.
            LOG.Info("GetRandomUserIDs returned empty array");
            m_result = new USGetProfilesResult(new UPUser[]{});
            yield break;
        }

        // stage 2: getting user profiles
        LOG.Info("GetUserProfiles");
        // Only the IDs from stage 1 are sent; the level range and profile string are not used in
        // this step.
        arguments = new Hashtable { { SIMGetUserProfilesRoutine.UserIDsArgName, getRandomUserIDsRoutine.Result.UserIDs } };
        SIMGetUserProfilesRoutine getUserProfilesRoutine = new SIMGetUserProfilesRoutine(arguments);
        yield return m_surrogateMonobehaviour.StartCoroutine(getUserProfilesRoutine.Run());

        if (getUserProfilesRoutine.Result == null)
        {
            OnGetUserProfilesFailed(getUserProfilesRoutine.Error);
            yield break;
        }

        LOG.Info("GetUserProfiles success");
        // The profile step's result has the same type as this routine's, so it is passed through
        // unchanged.
        m_result = getUserProfilesRoutine.Result;

        // Not reached on the early exits, each of which assigns exactly one field itself.
        IxleNor.Debug.Assert((m_result == null) ^ (m_error == null), "Result and error is set/unset together");
    }

    public override void HandleResult(object resultHandler, object errorHandler)
    {
        CheckHandlers(resultHandler, typeof(System.Action<USGetProfilesResult>));
        CheckHandlers(errorHandler, typeof(System.Action<USGetProfilesError>));

        // Neither field set means Run has produced no outcome; that case is reported as
        // UnknownError.
        if (m_result != null && m_error == null)
        {
            LOG.Info("Request success");
            (resultHandler as System.Action<USGetProfilesResult>)(m_result);
        }
        else if (m_result == null && m_error == null)
        {
            LOG.Error("Result and error objects are null");
            (errorHandler as System.Action<USGetProfilesError>)(new USGetProfilesError(USGetProfilesError.ErrorCode.UnknownError));
        }
        else
        {
            LOG.Warn("Request failed: " + m_error.Code);
            (errorHandler as System.Action<USGetProfilesError>)(m_error);
        }
    }

    public override void HandleLostConnectionError(object errorHandler)
    {
        // Unlike both login routines, this reports the LostConnection code rather than
        // UnknownError.
        CheckHandlers(errorHandler, typeof(System.Action<USGetProfilesError>));
        LOG.Info("HandleLostConnectionError");
        (errorHandler as System.Action<USGetProfilesError>)(new USGetProfilesError(USGetProfilesError.ErrorCode.LostConnection));
    }

    public override bool IsRunning()
    {
        return m_result == null && m_error == null;
    }

    public override bool IsSessionExpired()
    {
        // Reads the code in m_error, which comes from whichever of the two steps failed.
        return (m_error != null) && (m_error.Code == USGetProfilesError.ErrorCode.SessionExpired);
    }
    
    public override bool IsLostConnection()
    {
        return (m_error != null) && (m_error.Code == USGetProfilesError.ErrorCode.LostConnection);
    }

    private void OnGetRandomUserIDsFailed(USGetRandomUserIDsError error)
    {
        LOG.Info("OnGetRandomUserIDsFailed");
        if (error != null)
        {
            // The ID step has its own error type, so it is converted here; the profile step's
            // error below is already a USGetProfilesError and is stored as it is.
            m_error = new USGetProfilesError(error);
            return;
        }
        else
        {
            LOG.Error("OnGetRandomUserIDsFailed is unexpectedly null");
            // Without this fallback, a failure with no error object would leave both fields null
            // and IsRunning true.
            m_error = new USGetProfilesError(USGetProfilesError.ErrorCode.UnknownError);
            return;
        }
    }
    
    private void OnGetUserProfilesFailed(USGetProfilesError error)
    {
        LOG.Info("OnGetUserProfilesFailed");
        if (error != null)
        {
            m_error = error;
            return;
        }
        else
        {
            LOG.Error("OnGetUserProfilesFailed is unexpectedly null");
            m_error = new USGetProfilesError(USGetProfilesError.ErrorCode.UnknownError);
            return;
        }
    }

    /// <summary>
    /// Request parameters are copied once in the constructor, so every Run of this instance sends
    /// the same values.
    /// </summary>
    private int m_maxCount;
    private int m_fromLevel;
    private int m_toLevel;
    private string m_profile;

    private USGetProfilesResult m_result;
    private USGetProfilesError m_error;

	private SurrogateMonobehaviour m_surrogateMonobehaviour;

	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMGetRandomUserProfilesRoutine));
}
}
