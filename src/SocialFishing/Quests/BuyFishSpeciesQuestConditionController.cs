/*
 * Marks a quest condition done when the player buys a fish species, any species if the
 * description's Object is null or else only the one with matching id. It is a yes/no condition:
 * one matching purchase is enough.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	public class BuyFishSpeciesQuestConditionController : BaseQuestConditionController 
	{
		private BuyFishSpeciesQC	QuestConditionDescription;
		
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.FishSpeciesWasBought -= FishSpeciesWasBought;
		}
		
		~BuyFishSpeciesQuestConditionController ()
		{
			Reset ();
		}
		
		public BuyFishSpeciesQuestConditionController (BuyFishSpeciesQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.FishSpeciesWasBought += FishSpeciesWasBought;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [fish species was bought].
		/// </summary>
		/// <param name="fishSpecies">Fish species.</param>
		private void FishSpeciesWasBought (FishSpecies fishSpecies)
		{
			if (IsConditionTrue ()) {
				return;
			}
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals (fishSpecies.XmlModel.id)) {
				// The base setter calls the updated callback only while the condition is still
				// false, so the step from 0 to 1 skips it and ConditionReady below reports the
				// change instead.
				StateNumber++;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			// Any positive number counts as done, which also covers the 1 written by SkipForMoney
			// in the base class.
			return StateNumber > 0;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
