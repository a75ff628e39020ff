/*
 * Changes and checks a profile's two currencies, Coins and Money. One set of overloads takes a
 * Cost multiplied by a count and handles each currency whose price is positive, so both are
 * charged when both are set. The other set takes a single amount with a Currency and ignores
 * amounts of 0 or less. The Deduct methods subtract without checking the balance; the matching
 * Assert overloads are the separate check.
 */
using System;
using SocialFishing.Catalog.XMLModel;
using iGUI;
using UnityEngine;
using Debug = IxleNor.Debug;


namespace SocialFishing.UserProfile
{
    public static class UserProfileResourcesHelper
    {
        /// <summary>
        /// Checks each positive price times count against the balance. For example, 5 coins × 3
        /// needs at least 15 coins.
        /// </summary>
        public static void AssertHaveEnoughMoneyOrCoins(UPProfile profile, Cost cost, int count)
        {
            if (cost.Coins > 0) {
                Debug.Assert(profile.Coins >= cost.Coins * count,
                             string.Format("Not enough coins. Need: {0}({1}x{2}) Have: {3}",
                                           cost.Coins * count, count, cost.Coins, profile.Coins));
            }
            if (cost.Money > 0) {
                Debug.Assert(profile.Money >= cost.Money * count,
                             string.Format("Not enough shiners. Need: {0}({1}x{2}) Have: {3}",
                                           cost.Money * count, count, cost.Money, profile.Money));
            }
        }

        /// <summary>
        /// Both currencies are deducted when both are set.
        /// </summary>
        public static void DeductCost(UPProfile profile, Cost cost, int count)
        {
            if (cost.Coins > 0) {
                profile.Coins -= cost.Coins * count;
            }
            if (cost.Money > 0) {
                profile.Money -= cost.Money * count;
            }
        }

        /// <summary>
        /// Mirrors DeductCost: each positive price times count is added, and zero or negative
        /// fields are skipped.
        /// </summary>
        public static void AppendCost(UPProfile profile, Catalog.XMLModel.Cost cost, int count)
        {
            if (cost.Coins > 0) {
                profile.Coins += cost.Coins * count;
            }
            if (cost.Money > 0) {
                profile.Money += cost.Money * count;
            }
        }

        /// <summary>
        /// Only Coins and Money are valid; with any other currency the balance stays 0 and the
        /// check fails.
        /// </summary>
        public static void AssertHaveEnoughMoneyOrCoins(UPProfile profile, int amount, Currency currency)
        {
            if (amount > 0) {
                Debug.Assert(currency == Currency.Coins || currency == Currency.Money,
                             "Invalid currency", "{0}", currency);
                int have = 0;
                if (currency == Currency.Coins) {
                    have = profile.Coins;
                } else if (currency == Currency.Money) {
                    have = profile.Money;
                }
                Debug.Assert(have >= amount, String.Format("Do not have enough {0}. Need: {1} Have: {2}",
                                                           currency.ToString(), amount, have));
            }
        }

        public static void DeductCost(UPProfile profile, int amount, Currency currency)
        {
            if (amount > 0) {
                Debug.Assert(currency == Currency.Coins || currency == Currency.Money,
                             "Invalid currency", "{0}", currency);
                if (currency == Currency.Coins) {
                    profile.Coins -= amount;
                } else if (currency == Currency.Money) {
                    profile.Money -= amount;
                }
            }
        }

        public static void AppendCost(UPProfile profile, int amount, Currency currency)
        {
            if (amount > 0) {
                Debug.Assert(currency == Currency.Coins || currency == Currency.Money,
                             "Invalid currency", "{0}", currency);
                if (currency == Currency.Coins) {
                    profile.Coins += amount;
                } else if (currency == Currency.Money) {
                    profile.Money += amount;
                }
            }
        }

        /// <summary>
        /// Coins take precedence. A cost of 0 coins returns its Money value, even when that is 0
        /// too.
        /// </summary>
        public static void ExtractCost(Cost cost, out int amount, out Currency currency)
        {
            if (cost.Coins > 0) {
                amount = cost.Coins;
                currency = Currency.Coins;
            }
            else {
                amount = cost.Money;
                currency = Currency.Money;
            }
        }

        /// <summary>
        /// Price grows with the logarithm of the minutes left and is rounded up. For example, with
        /// a base of 10, 9 minutes gives 10 × log10(10) = 10, 99 minutes gives 20, and 0 minutes
        /// gives 0.
        /// </summary>
        public static int GetMoneyToFinishTimedAction(TimeSpan timeLeft, float baseValue)
        {
            float minutes = (float)timeLeft.TotalMinutes;
            // Negative time returns 0 before the logarithm is taken.
            if (minutes < 0)
                return 0;

            return Mathf.CeilToInt(baseValue * Mathf.Log10(minutes + 1));
        }
    }
}
