/*
 * Counts caught fish that pass every filter set in the quest description, and reports the
 * condition ready when the count reaches Count. Each filter left null accepts any value: location,
 * species, lure, baits, fish food, reel and line, rod, trophy, hard roe, monster and minimum
 * weight. The constructor calls Init to subscribe to the fish-caught event and Reset removes the
 * subscription.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
    public class CatchFishesQuestConditionController : BaseCountableQuestConditionController
    {
        private CatchFishesQC QuestConditionDescription;


        #region Constructor

        public override void Reset()
        {
            GameEventsManager.SharedInstance.FishWasCaught -= FishWasCaught;
        }

        ~CatchFishesQuestConditionController()
        {
            Reset();
        }

        public CatchFishesQuestConditionController(CatchFishesQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
            : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;
            Init();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.FishWasCaught += FishWasCaught;
        }

        #endregion

        /// <summary>
        /// Called when [fish was caught].
        /// </summary>
        private void FishWasCaught(FishSpecies fishSpecies, bool isFishTrophy, bool withRoe, float fishWeight, FishingLocation location, Lure lure, Baits baits, FishFood[] fishFoods, ReelAndLine reelAndLine, Rod rod)
        {
            // Catches after the goal is met are ignored, so the count stops at Count.
            if (IsConditionTrue())
            {
                return;
            }
            if (QuestConditionDescription.FishingLocation == null || QuestConditionDescription.FishingLocation.XmlModel.id.Equals(location.XmlModel.id))
            {
                if (QuestConditionDescription.FishSpecies == null || QuestConditionDescription.FishSpecies.XmlModel.id.Equals(fishSpecies.XmlModel.id))
                {
                    // For lure and baits a set filter also rejects catches made with none, since a
                    // null argument fails the check.
                    if (QuestConditionDescription.Lure == null || (lure != null && QuestConditionDescription.Lure.XmlModel.id.Equals(lure.XmlModel.id)))
                    {
                        if (QuestConditionDescription.Baits == null || (baits != null && QuestConditionDescription.Baits.XmlModel.id.Equals(baits.XmlModel.id)))
                        {
                            // Fish food matches when any element of the array has the required id;
                            // a null or empty array never matches a set filter.
                            if (QuestConditionDescription.FishFood == null || (fishFoods != null && fishFoods.Length > 0 && Array.Exists(fishFoods, (FishFood obj) => QuestConditionDescription.FishFood.XmlModel.id.Equals(obj.XmlModel.id))))
                            {
                                if (QuestConditionDescription.ReelAndLine == null || QuestConditionDescription.ReelAndLine.XmlModel.id.Equals(reelAndLine.XmlModel.id))
                                {
                                    if (QuestConditionDescription.Rod == null || QuestConditionDescription.Rod.XmlModel.id.Equals(rod.XmlModel.id))
                                    {
                                        // IsTrophy, WithHardROE and IsMonster are nullable: null
                                        // skips the test, while true or false rejects catches
                                        // whose value differs.
                                        if (QuestConditionDescription.IsTrophy != null && QuestConditionDescription.IsTrophy != isFishTrophy)
                                        {
                                            return;
                                        }
                                        if (QuestConditionDescription.WithHardROE != null && QuestConditionDescription.WithHardROE != withRoe)
                                        {
                                            return;
                                        }
                                        // The monster flag comes from the species data, not from
                                        // the catch arguments.
                                        if (QuestConditionDescription.IsMonster != null && QuestConditionDescription.IsMonster != fishSpecies.XmlModel.IsMonster)
                                        {
                                            return;
                                        }
                                        // A fish exactly at the minimum weight counts; with
                                        // WeightAtLeast 2.5 a 2.4 fish is rejected and a 2.5 fish
                                        // is counted.
                                        if (QuestConditionDescription.WeightAtLeast != null && QuestConditionDescription.WeightAtLeast > fishWeight)
                                        {
                                            return;
                                        }
                                        // Reached only when every filter passed; a rejected catch
                                        // returns early or falls through with the count unchanged.
                                        StateNumber++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        public override bool IsConditionTrue()
        {
            // The goal here is Count, not Number as in the other countable controllers.
            return StateNumber >= QuestConditionDescription.Count;
        }

        public override string ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
