/*
 * Counts completed loot collections toward a quest goal, either any collection or only the one
 * whose id matches the description's Object. Init subscribes the handler to the shared
 * loot-collection-completed event and Reset removes it; the constructor calls Init, so counting
 * starts immediately.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
	public class CompleteLootsCollectionQuestConditionController : BaseCountableQuestConditionController 
	{
		private CompleteLootsCollectionQC QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.LootsCollectionWasCompleted -= LootsCollectionWasCompleted;
		}
		
		~CompleteLootsCollectionQuestConditionController ()
		{
			Reset ();
		}
		
		public CompleteLootsCollectionQuestConditionController (CompleteLootsCollectionQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
			: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.LootsCollectionWasCompleted += LootsCollectionWasCompleted;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [loots collection was completed].
		/// </summary>
		/// <param name="lootsCollection">Loots collection.</param>
		private void LootsCollectionWasCompleted (LootsCollection lootsCollection)
		{
			// Once the goal is met further events are ignored, so the count stops at Number when
			// each event adds one.
			if (IsConditionTrue ()) {
				return;
			}
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(lootsCollection.XmlModel.id)) {
				StateNumber++;
			}
			// For example with Number 3 and state 2, a matching completion raises the state to 3
			// and the condition is reported ready here.
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
