/*
 * Counts buildings the player builds toward a quest goal, taking any building when the
 * description's Object is null and otherwise only those with its id. The constructor subscribes
 * through Init and Reset unsubscribes; calling Init a second time would attach the handler twice
 * and count each building twice.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.Quests
{
	public class BuildBuildingQuestConditionController : BaseCountableQuestConditionController 
	{
		private BuildBuildingQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.BuildingWasBuilt -= BuildingWasBuilt;
		}
		
		~BuildBuildingQuestConditionController ()
		{
			Reset ();
		}
		
		public BuildBuildingQuestConditionController (BuildBuildingQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.BuildingWasBuilt += BuildingWasBuilt;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [building was built].
		/// </summary>
		/// <param name="building">Building.</param>
		private void BuildingWasBuilt (Building building)
		{
			// After the goal is reached further builds are ignored, and the ready callback fires
			// on the build that first meets Number.
			if (IsConditionTrue ()) {
				return;
			}
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals (building.XmlModel.id)) {
				StateNumber++;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			// Number is the required count of matching builds.
			return StateNumber >= QuestConditionDescription.Number;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
