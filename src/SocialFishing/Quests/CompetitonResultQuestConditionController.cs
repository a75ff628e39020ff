/*
 * Counts competition results good enough for a quest goal, as reported through the
 * record-competition-result event. A result counts when its place is no worse than MinPlace, and
 * the condition is ready once the count reaches the description's GetCount().
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Quests
{
	public class CompetitonResultQuestConditionController : BaseCountableQuestConditionController 
	{
		private CompetitonResultQC QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.RecordCompetitionResultReceived -= RecordCompetitionResultReceived;
		}
		
		~CompetitonResultQuestConditionController ()
		{
			Reset ();
		}
		
		public CompetitonResultQuestConditionController (CompetitonResultQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.RecordCompetitionResultReceived += RecordCompetitionResultReceived;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [competition result was received].
		/// </summary>
		/// <param name="friend">Friend.</param>
		/// <param name="place">Place.</param>
		private void RecordCompetitionResultReceived (UPUser friend, int place)
		{
			// Results after the goal is met are ignored.
			if (IsConditionTrue ()) {
				return;
			}
			// Lower place numbers are better; with MinPlace 3, places 1 to 3 count and place 4 is
			// skipped.
			if (QuestConditionDescription.MinPlace < place) {
				return;
			}
			StateNumber++;
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			// The goal comes from the description's GetCount method rather than a stored Number
			// field.
			return StateNumber >= QuestConditionDescription.GetCount ();
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
