using SocialFishing;
using UnityEngine;
using log4net;

/// <summary>
/// Sends the game to the bug report scene on an unhandled exception (which the engine logs) or a
/// failed IxleNor.Debug assert. A UserNameCollisionException gets its own report kind.
/// </summary>
public static class ExceptionsHandlerInitializer
{
	private static ILog LOG = LogManager.GetLogger(typeof(ExceptionsHandlerInitializer));
	private static bool m_installed;

	/// <summary>
	/// Installs the handler once; later calls do nothing.
	/// </summary>
	public static void InitializeAssertsAndExceptionsHandler()
	{
		if (m_installed)
			return;
		m_installed = true;
		Application.logMessageReceived += HandleLogMessage;
		IxleNor.Debug.AssertFailed += HandleFailedAssert;
	}

	private static void HandleLogMessage(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Exception)
			return;
		LOG.Error("Unhandled exception: " + condition + "\n" + stackTrace);
		BugReportSceneParams.KindOfProblem kind = condition.Contains(typeof(UserNameCollisionException).Name)
			? BugReportSceneParams.KindOfProblem.USERNAME_COLLISION_EXCEPTION
			: BugReportSceneParams.KindOfProblem.UNHANDLED_EXCEPTION;
		SceneLoader.ShowBugReportScreen(new BugReportSceneParams(kind));
	}

	private static void HandleFailedAssert(string report)
	{
		SceneLoader.ShowBugReportScreen(new BugReportSceneParams(BugReportSceneParams.KindOfProblem.ASSERT_FAILED));
	}
}
