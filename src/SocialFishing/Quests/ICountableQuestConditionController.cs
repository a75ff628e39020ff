namespace SocialFishing.Quests
{
	/// <summary>
	/// A quest goal counted up to a target; GetCount is the progress so far.
	/// </summary>
	public interface ICountableQuestConditionController : IQuestConditionController
	{
		int GetCount ();
	}
}
