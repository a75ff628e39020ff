/*
 * Counts how many times baits are collected from buildings and reports the condition ready when
 * the count reaches Number. The event carries no data, so every collection adds one whatever the
 * building or amount; Init subscribes from the constructor and Reset detaches the handler.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class CollectBaitsFromBuildingsQuestConditionController : BaseCountableQuestConditionController 
	{
		private CollectBaitsFromBuildingsQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.BaitsWasCollectedFromBuilding -= BaitsWasCollectedFromBuilding;
		}
		
		~CollectBaitsFromBuildingsQuestConditionController ()
		{
			Reset ();
		}
		
		public CollectBaitsFromBuildingsQuestConditionController (CollectBaitsFromBuildingsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.BaitsWasCollectedFromBuilding += BaitsWasCollectedFromBuilding;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [baits were collected from a building].
		/// </summary>
		private void BaitsWasCollectedFromBuilding ()
		{
			// Once the goal is met later collections are ignored, so the count stops exactly at
			// Number.
			if (IsConditionTrue ()) {
				return;
			}
			// For example with Number 4, the fourth collection raises the count to 4 and
			// ConditionReady runs.
			StateNumber++;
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
