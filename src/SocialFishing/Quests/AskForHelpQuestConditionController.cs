/*
 * Counts how often the user asks for help until the number in the quest description is reached. It
 * subscribes to the help event in its constructor, unsubscribes in Reset and the finalizer, and
 * reports ready once the count reaches the target.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Common;

namespace SocialFishing.Quests
{
	public class AskForHelpQuestConditionController : BaseCountableQuestConditionController
	{	
		private AskForHelpQC QuestConditionDescription;
		
		public AskForHelpQuestConditionController(AskForHelpQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state):base(questConditionDescription, conditionReady, conditionUpdated, state)
		{	
			QuestConditionDescription = questConditionDescription;
			Init();
		}
		
		public override void Reset(){
			GameEventsManager.SharedInstance.HelpWasAsked -= HelpWasAsked;
		}		
		~AskForHelpQuestConditionController(){
			Reset();
		}
		public void Init ()
		{
			GameEventsManager.SharedInstance.HelpWasAsked += HelpWasAsked;
		}
		private void HelpWasAsked()
		{
			if (IsConditionTrue()) {
				return;
			}
			
			// Every request counts, with no filter. Example: with a target of 3, the third call
			// makes the count 3 and raises ConditionReady.
			++StateNumber;
			
			if (IsConditionTrue()) {
				ConditionReady();
			}
		}

		#region IQuestConditionController implementation
		public override bool IsConditionTrue ()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}
		#endregion
		
		public override string ToString ()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
