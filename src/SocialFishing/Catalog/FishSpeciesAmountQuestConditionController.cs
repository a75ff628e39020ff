/*
 * Checks whether any fish population in the player's profile has reached a required amount,
 * optionally limited to one lake and one species. The constructor subscribes UserProfileWasUpdated
 * to the shared profile-updated event and then runs it once on the given profile, so a profile
 * that already qualifies completes the condition at creation. Each run scans the chosen lakes and
 * species, keeps the largest FishSpeciesAmount it sees, and sets StateNumber to 1 when that value
 * reaches the described Amount.
 */
using System;
using IxleNor;
using SocialFishing.Quests;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Catalog
{
  public class FishSpeciesAmountQuestConditionController : BaseQuestConditionController
  {
      private FishSpeciesAmountQC QuestConditionDescription;
      
      public FishSpeciesAmountQuestConditionController(FishSpeciesAmountQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
      {
          QuestConditionDescription = questConditionDescription;
          Init();
          UserProfileWasUpdated(userProfile);
      }
      
      public override void Reset()
      {
          GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
      }

      ~FishSpeciesAmountQuestConditionController()
      {
          Reset();
      }
      
      public void Init()
      {
          GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
      }

      private void UserProfileWasUpdated(UPProfile userProfile)
      {
          if (this.IsConditionTrue())
              return;

          // Starts at FishSpeciesAmount.none and is only replaced by larger values, so it stays
          // none when there are no lakes or populations.
          FishSpeciesAmount largestAmount = FishSpeciesAmount.none;
          UPLake[] lakes;
          // A null Lake means every lake in the profile. A named lake that is missing from the
          // profile gives an empty array, so nothing is counted.
          if (QuestConditionDescription.Lake == null)
          {
              lakes = userProfile.Lakes.Objects;
          }
          else
          {
              UPLake lake = userProfile.Lakes.GetObjectByIdentifier(QuestConditionDescription.Lake.XmlModel.id);
              if (lake != null)
              {
                  lakes = new UPLake[] {lake};
              }
              else
              {
                  lakes = new UPLake[0];
              }
          }

          foreach (UPLake lake in lakes)
          {
              UPFishPopulation[] fishSpecies;
              // The same rule applies within each lake: a null FishSpecies takes all populations,
              // and a species absent from this lake contributes nothing.
              if (QuestConditionDescription.FishSpecies == null)
              {
                  fishSpecies = lake.FishPopulation.Objects;
              }
              else
              {
                  UPFishPopulation fishSpeciesInLake = lake.FishPopulation.GetObjectByIdentifier(QuestConditionDescription.FishSpecies.XmlModel.id);
                  if (fishSpeciesInLake != null)
                  {
                      fishSpecies = new UPFishPopulation[] {fishSpeciesInLake};
                  }
                  else
                  {
                      fishSpecies = new UPFishPopulation[0];
                  }
              }
              
              foreach (UPFishPopulation fish in fishSpecies)
              {
                  if (largestAmount < fish.Amount)
                  {
                      largestAmount = fish.Amount;
                  }
              }
          }

          // The maximum is compared, not a sum, so two lakes that are each below the required
          // amount do not add up to meet it.
          if (largestAmount >= QuestConditionDescription.Amount)
              StateNumber = 1;

          if (this.IsConditionTrue()) 
              ConditionReady();
      }

      public override bool IsConditionTrue()
      {
          return StateNumber > 0;
      }

      public override string ToString()
      {
          return "" + QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
      }
  }
}
