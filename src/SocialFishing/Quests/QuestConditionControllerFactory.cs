/*
 * Turns a quest condition description into the controller that tracks it, choosing the controller
 * class from the description's exact runtime type. The two callbacks and the saved condition state
 * are handed to every controller created, while the user profile goes only to the controllers
 * whose constructors take one. Where the constructor is shown, creating the controller also
 * subscribes it to a GameEventsManager event, so the returned object is already listening. An
 * unknown description type raises an assert and, if execution continues, leaves the result null.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
	/// <summary>
	/// Only the static method is used for creation; the instance constructor does nothing.
	/// </summary>
	public class QuestConditionControllerFactory
	{
		public QuestConditionControllerFactory ()
		{
		}

		/// <summary>
		/// conditionBecameReady becomes the controller's ready callback and conditionUpdated its
		/// update callback; state carries saved progress into the base controller. A null
		/// conditionDescription throws a NullReferenceException at the first GetType call, before
		/// any branch is taken.
		/// </summary>
		public static IQuestConditionController CreateQuestConditionController(Action<IQuestConditionController> conditionBecameReady, Action<IQuestConditionController> conditionUpdated, Object conditionDescription, UPQuestConditionState state, UPProfile userProfile)
		{
			// Stays null when no branch below matches.
			IQuestConditionController questCondition = null;

			// Each test compares GetType() with typeof for equality, so a subclass of a listed
			// description type matches no branch and ends in the assert.
			if (conditionDescription.GetType() == typeof(AddFishToLakeQC)) {
				// Since the type tests are exact, at most one branch can match, and the order of
				// the chain affects only how many comparisons run.
				questCondition = new AddFishToLakeQuestConditionController((AddFishToLakeQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if (conditionDescription.GetType() == typeof(AskForHelpQC)) {
				questCondition = new AskForHelpQuestConditionController((AskForHelpQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if (conditionDescription.GetType() == typeof(BuildBuildingQC))
			{
				questCondition = new BuildBuildingQuestConditionController((BuildBuildingQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if (conditionDescription.GetType() == typeof(BuyInventoryQC)) {
				questCondition = new BuyInventoryQuestConditionController((BuyInventoryQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if (conditionDescription.GetType() == typeof(BuyLakeQC)) {
				questCondition = new BuyLakeQuestConditionController((BuyLakeQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}else if(conditionDescription.GetType() == typeof(AcquireLargeStockOfFishQC))
			{
				questCondition = new AcquireLargeStockOfFishQuestConditionController((AcquireLargeStockOfFishQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(CatchFishesQC)){
				questCondition = new CatchFishesQuestConditionController((CatchFishesQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if(conditionDescription.GetType() == typeof(ClearPlantQC)){
				questCondition = new ClearPlantQuestConditionController((ClearPlantQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if(conditionDescription.GetType() == typeof(CollectBaitsFromBuildingsQC)){
				questCondition = new CollectBaitsFromBuildingsQuestConditionController((CollectBaitsFromBuildingsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);
			}
			else if(conditionDescription.GetType() == typeof(CollectFromBuildingsQC))
			{
				questCondition = new CollectFromBuildingsQuestConditionController((CollectFromBuildingsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(CompleteFishSpeciesCollectionQC))
			{
				// This is the first of the branches that also pass userProfile, for controllers
				// that need the current profile when they are built.
				questCondition = new CompleteFishSpeciesCollectionQuestConditionController((CompleteFishSpeciesCollectionQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(CompleteLootsCollectionQC))
			{
				questCondition = new CompleteLootsCollectionQuestConditionController((CompleteLootsCollectionQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(FishingFriendLakeQC))
			{
				questCondition = new FishingFriendLakeQuestConditionController((FishingFriendLakeQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(FishSpeciesAmountQC))
			{
				// Another profile-taking constructor; the description is cast to the type just
				// tested, so the cast cannot fail.
				questCondition = new FishSpeciesAmountQuestConditionController((FishSpeciesAmountQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(FixItemQC))
			{
				questCondition = new FixItemQuestConditionController((FixItemQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(FishEscapedQC))
			{
				questCondition = new FishEscapedQuestConditionController((FishEscapedQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(GetInvitationQC))
			{
				questCondition = new GetInvitationQuestConditionController((GetInvitationQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(GiveGiftsQC))
			{
				questCondition = new GiveGiftsQuestConditionController((GiveGiftsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(HaveNewNeighbourQC))
			{
				questCondition = new HaveNewNeighbourQuestConditionController((HaveNewNeighbourQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(HelpFriendInBuildingsQC))
			{
				questCondition = new HelpFriendInBuildingsQuestConditionController((HelpFriendInBuildingsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(HurryByAskingHelpQC))
			{
				questCondition = new HurryByAskingHelpQuestConditionController((HurryByAskingHelpQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(JoinTournamentQC))
			{
				questCondition = new JoinTournamentQuestConditionController((JoinTournamentQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(RemoveFishFromLakeQC))
			{
				questCondition = new RemoveFishFromLakeQuestConditionController((RemoveFishFromLakeQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(RiseReputationQC))
			{
				// The reputation controller reads the profile's Reputation as its starting
				// baseline, so only later rises count toward progress.
				questCondition = new RiseReputationQuestConditionController((RiseReputationQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(SellInventoryQC))
			{
				questCondition = new SellInventoryQuestConditionController((SellInventoryQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(SellLargeStockOfFishQC))
			{
				questCondition = new SellLargeStockOfFishQuestConditionController((SellLargeStockOfFishQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(ServeClientsQC))
			{
				questCondition = new ServeClientsQuestConditionController((ServeClientsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(TravelToLocationQC))
			{
				questCondition = new TravelToLocationQuestConditionController((TravelToLocationQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(UpgradeBuildingQC))
			{
				questCondition = new UpgradeBuildingQuestConditionController((UpgradeBuildingQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(UseFishFoodQC))
			{
				questCondition = new UseFishFoodQuestConditionController((UseFishFoodQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(VisitFriendQC))
			{
				questCondition = new VisitFriendQuestConditionController((VisitFriendQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(WaitEnergyRestoringQC))
			{
				questCondition = new WaitEnergyRestoringQuestConditionController((WaitEnergyRestoringQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(WinTournamentQC))
			{
				questCondition = new WinTournamentQuestConditionController((WinTournamentQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(HasInInventoryQC))
			{
				// From here through NoBuilding, the condition controllers are about what the
				// profile holds and receive the profile.
				questCondition = new HasInInventoryQuestConditionController((HasInInventoryQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(HasFishInInventoryQC))
			{
				questCondition = new HasFishInInventoryQuestConditionController((HasFishInInventoryQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(NoInInventoryQC))
			{
				// The NoInInventory controller checks the given profile in its constructor, so it
				// may report ready before this method returns.
				questCondition = new NoInInventoryQuestConditionController((NoInInventoryQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(NoBuildingQC))
			{
				// The NoBuilding controller likewise checks lakes and the field of the given
				// profile during construction.
				questCondition = new NoBuildingQuestConditionController((NoBuildingQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(HasBuildingQC))
			{
				questCondition = new HasBuildingQuestConditionController((HasBuildingQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(HasResourceQC))
			{
				questCondition = new HasResourceQuestConditionController((HasResourceQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(CatchLootQC))
			{
				questCondition = new CatchLootQuestConditionController((CatchLootQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(ClearingFindingsQC))
			{
				questCondition = new ClearingFindingsQuestConditionController((ClearingFindingsQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(BuyFishSpeciesQC))
			{
				questCondition = new BuyFishSpeciesQuestConditionController((BuyFishSpeciesQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(RecordAttemptQC))
			{
				// The record attempt controller gets no profile; it counts only results that
				// arrive after it subscribes.
				questCondition = new RecordAttemptQuestConditionController((RecordAttemptQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(CompetitonResultQC))
			{
				questCondition = new CompetitonResultQuestConditionController((CompetitonResultQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(FriendCompetitonResultQC))
			{
				questCondition = new FriendCompetitonResultQuestConditionController((FriendCompetitonResultQC)conditionDescription, conditionBecameReady, conditionUpdated, state);	
			}
			else if(conditionDescription.GetType() == typeof(HasSponsorQC))
			{
				// HasSponsor, EarnCoins and FishWasCaught also receive the profile.
				questCondition = new HasSponsorQuestConditionController((HasSponsorQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(EarnCoinsQC))
			{
				questCondition = new EarnCoinsQuestConditionController((EarnCoinsQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else if(conditionDescription.GetType() == typeof(FishWasCaughtQC))
			{
				questCondition = new FishWasCaughtQuestConditionController((FishWasCaughtQC)conditionDescription, conditionBecameReady, conditionUpdated, state, userProfile);	
			}
			else {
				// Reached for any description type not listed above; the message includes the
				// runtime type name to show which one was missing.
				IxleNor.Debug.Assert (false, "Unexpected Quest Condition Type " + conditionDescription.GetType ());
			}

			// Callers receive null for an unmatched type if the assert lets execution continue.
			return questCondition;
		}
	}
}
