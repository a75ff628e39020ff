namespace SocialFishing
{
	/// <summary>
	/// What brought the game to the bug report scene (SceneLoader.ShowBugReportScreen).
	/// </summary>
	public class BugReportSceneParams
	{
		public enum KindOfProblem
		{
			UNHANDLED_EXCEPTION,
			ASSERT_FAILED,
			USERNAME_COLLISION_EXCEPTION
		}

		public BugReportSceneParams(KindOfProblem problemType)
		{
			ProblemType = problemType;
		}

		public KindOfProblem ProblemType { get; private set; }
	}
}
