/*
 * Helpers that turn catalog data into numbers and texts the game shows. Sale prices come from
 * species catalog data, scaled by weight and by roe. Stock rewards come from a species' stock
 * price times the count. Victory condition texts are picked by term type and localized. The
 * methods are stateless and share only the two multiplier constants.
 */
using UnityEngine;
using Minigame;
using SocialFishing.Catalog;

namespace SocialFishing.Common
{
    public static class MiscLogicHelper
    {
        private const float FishPriceIfHardRoeMult = 5f; // multiplayer used to calculate final sell price for fish that has hard roe
        private const float FishStockBonusIfCollectionComplete = 1f; // multiplayer used to calculate final reward if user gets fish from stock while forst one in his fishbook

        /// <summary>
        /// The price scales linearly with weight relative to the species mean weight. For example,
        /// with a selling price of 10, weight 3 and mean 2 the price is 15, or 75 with roe. The
        /// result is rounded up, so 10 × 1 / 3 = 3.33 becomes 4.
        /// </summary>
        public static float GetFishSellPrice(Catalog.FishSpecies specie, float weight, bool hasRoe)
        {
            float meanWeight = GetSpecieMeanWeight(specie);
            float price = specie.XmlModel.SellingPrice * weight / meanWeight;

            if (hasRoe)
            {
                price *= FishPriceIfHardRoeMult;
            }

            return Mathf.Ceil(price);
        }

        public static float GetSpecieMeanWeight(Catalog.FishSpecies specie)
        {
            // The mean weight is the product of the distribution's scale and shape. With scale 0.5
            // and shape 4 it is 2.
            return specie.XmlModel.WeightDistribution.Scale * specie.XmlModel.WeightDistribution.Shape;
        }

        /// <summary>
        /// Reports the total through out parameters. Coins take precedence over Money. If neither
        /// cost is positive, the amount stays 0 in Coins.
        /// </summary>
        public static void GetFishStockPrice(Catalog.FishSpecies specie, bool collectionComplete, int count, out float amount, out iGUI.Currency currency)
        {
            amount = 0f;
            currency = iGUI.Currency.Coins;
            if (specie.XmlModel.StockSellingPrice.Cost.Coins > 0)
            {
                amount = specie.XmlModel.StockSellingPrice.Cost.Coins;
                currency = iGUI.Currency.Coins;
            }
            else if (specie.XmlModel.StockSellingPrice.Cost.Money > 0)
            {
                amount = specie.XmlModel.StockSellingPrice.Cost.Money;
                currency = iGUI.Currency.Money;
            }

            // The per-fish price is multiplied by the count. For example, Money 2 and count 3 give
            // 6 Money.
            amount *= count;
            if (collectionComplete)
            {
                // With the current multiplier of 1, a complete collection leaves the amount
                // unchanged.
                amount *= FishStockBonusIfCollectionComplete;
            }
        }

        /// <summary>
        /// Picks the text by the runtime type of the victory term. Types outside these five give an
        /// empty string, and so does a null term, because "is" is false for null.
        /// </summary>
        public static string GetTournamentVictoryConditionText(Catalog.Tournament tournament)
        {
            string conditionText = string.Empty;

            if (tournament.VictoryTerm is Catalog.TotalFishesWeight)
            {
                conditionText = Localization.Translate("IDS_TOTAL_FISH_WEIGHT");
            }
            else if (tournament.VictoryTerm is Catalog.TotalFishSpeciesesWeight)
            {
                Catalog.TotalFishSpeciesesWeight term = (Catalog.TotalFishSpeciesesWeight)tournament.VictoryTerm;
                // The species variants insert the species name into the translated template.
                conditionText = string.Format(Localization.Translate("IDS_WEIGHT_OF_ALL"), term.FishSpecies.XmlModel.Name);
            }
            else if (tournament.VictoryTerm is Catalog.SpeciesNumber)
            {
                conditionText = Localization.Translate("IDS_TOTAL_SPICIES_COUNT");
            }
            else if (tournament.VictoryTerm is Catalog.HighestFishWeight)
            {
                conditionText = Localization.Translate("IDS_HIGHEST_FISH_WEIGHT");
            }
            else if (tournament.VictoryTerm is Catalog.HighestFishSpeciesWeight)
            {
                Catalog.HighestFishSpeciesWeight term = (Catalog.HighestFishSpeciesWeight)tournament.VictoryTerm;
                conditionText = string.Format(Localization.Translate("IDS_HIGHEST_WEIGHT_OF"), term.FishSpecies.XmlModel.Name);
            }

            return conditionText;
        }

        /// <summary>
        /// Only the two record terms listed below have text. Any other value returns an empty
        /// string.
        /// </summary>
        public static string GetRecordCompetitionVictoryConditionText(Catalog.RecordsUnlock.RecordTerm term)
        {
            string conditionText = string.Empty;

            switch (term)
            {
                case RecordsUnlock.RecordTerm.MaximumFishWeight:
                {
                    conditionText = Localization.Translate("IDS_HIGHEST_FISH_WEIGHT");
                    break;
                }
                case RecordsUnlock.RecordTerm.TotalFishWeight:
                {
                    conditionText = Localization.Translate("IDS_TOTAL_FISH_WEIGHT");
                    break;
                }
            }

            return conditionText;
        }

        /// <summary>
        /// The competition name is the same text as its victory condition.
        /// </summary>
        public static string GetRecordCompetitionName(Catalog.RecordsUnlock.RecordTerm term)
        {
            return GetRecordCompetitionVictoryConditionText(term);
        }
    }
}
