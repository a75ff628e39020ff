/*
 * Counts completed fish species collections toward a quest goal, taking any collection or only the
 * one whose id matches the description's Object. The constructor recounts from the user profile's
 * lakes, the subscription made in Init keeps the count moving on each collection-completed event,
 * and Reset removes that subscription. When the count reaches Number, ConditionReady runs either
 * at once in the constructor or later in the handler.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Quests;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
	public class CompleteFishSpeciesCollectionQuestConditionController : BaseCountableQuestConditionController 
	{
		private CompleteFishSpeciesCollectionQC QuestConditionDescription;
		
		
		#region Constructor

        private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SocialFishing.Catalog.CompleteFishSpeciesCollectionQuestConditionController));

		public override void Reset ()
		{
			GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted -= FishSpeciesCollectionWasCompleted;
		}
		
		~CompleteFishSpeciesCollectionQuestConditionController ()
		{
			Reset ();
		}
		
		public CompleteFishSpeciesCollectionQuestConditionController (CompleteFishSpeciesCollectionQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription	= questConditionDescription;
			Init ();
			// The recount replaces the progress held in the passed state with what the profile
			// shows now.
			StateNumber	= 0;
			foreach (UPLake lake in userProfile.Lakes.Objects) {
				foreach (FishCollectionEntry entry in lake.LakeDescription.FishCollections) {
					// Scanning stops once the goal is met; with Number 2 and no target collection,
					// the second completed collection makes this true and both loops break.
					if (IsConditionTrue()) {
						break;
					}
					// A collection is complete when the lake's fully owned species reach the
					// collection's species count.
					bool isCollectionCompleted = UserProfileLakesManager.GetLakeFishFullyOwnedInCollection (lake, entry) >= entry.Collection.FishSpecies.Length;
                    if (isCollectionCompleted)
                    {
                        // Logs the lake id and collection id, joined by a slash, for each
                        // completed collection found.
                        LOG.Debug("isCollectionCompleted: " + lake.LakeDescription.XmlModel.id + "/" + entry.Collection.XmlModel.id);
                    }
					if (isCollectionCompleted) { 
						if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(entry.Collection.XmlModel.id)) {
							StateNumber++;
						}
					}
				}
				if (IsConditionTrue()) {
					break;
				}
			}
			
			// Reports readiness right away when the profile already meets the goal.
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted += FishSpeciesCollectionWasCompleted;
		}
		
		#endregion
		
		/// <summary>
		/// Called when [fish species collection was completed].
		/// </summary>
		/// <param name="fishSpeciesCollection">Fish species collection.</param>
		private void FishSpeciesCollectionWasCompleted (FishSpeciesCollection fishSpeciesCollection)
		{
			if (IsConditionTrue ()) {
				return;
			}
			if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(fishSpeciesCollection.XmlModel.id)) {
				StateNumber++;
			}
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
