/*
 * Marks a quest condition done once the player buys a lake, any lake when the description's Object
 * is null or else only the one with matching id. Init subscribes to the lake-bought event from the
 * constructor and Reset detaches it.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class BuyLakeQuestConditionController : BaseQuestConditionController 
	{
		private BuyLakeQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.LakeWasBought -= LakeWasBought;
		}
		
		~BuyLakeQuestConditionController ()
		{
			Reset ();
		}
		
		public BuyLakeQuestConditionController (BuyLakeQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.LakeWasBought += LakeWasBought;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [lake was bought].
		/// </summary>
		/// <param name="lake">Lake.</param>
		private void LakeWasBought (Lake lake)
		{
			if (IsConditionTrue ()) {
				return;
			}
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals (lake.XmlModel.id)) {
				// Because the condition turns true at 1, the base setter does not call the updated
				// callback for this step; ConditionReady below is the only notification.
				StateNumber++;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			// Also satisfied by the 1 that SkipForMoney in the base class writes.
			return StateNumber > 0;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
