/*
 * Keeps the profile's money, coins, energy, stamina, experience and reputation, reading and
 * writing them directly on Profile, which must be assigned first. Each change ends with the
 * owner's UpdateProfile, and purchases put the payment and the gain between BeginUpdate and
 * EndUpdate. Energy and stamina share one mechanism. Each value holds a current amount and a
 * LastTime, Regenerate brings them up to date on every query and change, and the maxima are
 * recomputed each time from owned buildings and worn clothes.
 */
using System;
using log4net;
using SocialFishing.Catalog;
using iGUI;
using UnityEngine;
using Debug = IxleNor.Debug;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Money, coins, energy and stamina (regenerating one point per period up to the maximum,
    /// free while an unlimited period runs), experience with level-up, and reputation.
    /// Regeneration is applied lazily whenever a value is read or changed.
    /// </summary>
    public class UserProfileResourcesManager
    {
        private static ILog LOG = LogManager.GetLogger(typeof (UserProfileResourcesManager));

        /// <summary>
        /// Owner manager that saves the profile after changes and brackets purchases.
        /// </summary>
        private global::UserProfileManager m_manager;

        public UserProfileResourcesManager(global::UserProfileManager manager)
        {
            m_manager = manager;
        }

        public UPProfile Profile { get; set; }

        #region Money and coins

        public bool HaveEnoughMoneyOrCoins(int amount, Currency currency)
        {
            // Only Coins and Money are valid. Any other currency fails the debug assertion and
            // reports false.
            if (currency == Currency.Coins)
                return Profile.Coins >= amount;
            if (currency == Currency.Money)
                return Profile.Money >= amount;
            Debug.Assert(false, "Invalid currency: " + currency);
            return false;
        }

        public bool HaveEnoughMoneyOrCoins(Catalog.XMLModel.Cost cost)
        {
            // Both parts of the cost must be covered at once. For example, 10 coins and 0 money
            // with enough coins still fails if money is short.
            return Profile.Coins >= cost.Coins && Profile.Money >= cost.Money;
        }

        public void ChangeMoney(int delta)
        {
            // The result is floored at zero. With 30 money, a delta of -50 leaves 0 rather than a
            // negative value.
            Profile.Money = Math.Max(0, Profile.Money + delta);
            m_manager.UpdateProfile();
        }

        #endregion

        #region Energy and stamina

        public int GetMaxEnergy()
        {
            // The base is raised by every MaximumEnergyBonus on every owned building. For example,
            // two buildings with a bonus of 5 each give the base plus 10.
            int max = ProfileManagerConstants.MaximumEnergyBase;
            foreach (UPBuilding building in UserProfileBuildingsManager.GetAllBuildingsFromProfile(Profile))
            {
                foreach (object ability in building.Type.Abilities)
                {
                    if (ability is MaximumEnergyBonus)
                        max += ((MaximumEnergyBonus) ability).Value;
                }
            }
            return max;
        }

        public int GetMaxStamina()
        {
            int max = ProfileManagerConstants.MaximumStaminaBase;
            foreach (UPCloth cloth in Profile.ClothItems)
            {
                // Each worn item's base type is cast to Cloth.
                max += ((Cloth) cloth.BaseItemType).XmlModel.MaximumStaminaBonus;
            }
            return max;
        }

        public bool IsEnergyAtMax()
        {
            // This is not a pure query: it applies any pending regeneration and may move LastTime
            // on.
            return Regenerate(Profile.Energy, GetMaxEnergy(), ProfileManagerConstants.EnergyRegenerationPeriodBase);
        }

        public bool IsStaminaAtMax()
        {
            return Regenerate(Profile.Stamina, GetMaxStamina(), ProfileManagerConstants.StaminaRegenerationPeriodBase);
        }

        public int GetSecondsTillEnergyIncrease()
        {
            return GetSecondsTillIncrease(Profile.Energy, GetMaxEnergy(), ProfileManagerConstants.EnergyRegenerationPeriodBase);
        }

        public int GetSecondsTillStaminaIncrease()
        {
            return GetSecondsTillIncrease(Profile.Stamina, GetMaxStamina(), ProfileManagerConstants.StaminaRegenerationPeriodBase);
        }

        public int GetSecondsTillEnergyUnlimEnds()
        {
            // The result rounds up and never goes below zero. With 2.3 seconds left it returns 3,
            // and once the period has ended it returns 0.
            return Math.Max(0, (int) Math.Ceiling((Profile.UnlimEnergyEndDate - MainTimer.Now).TotalSeconds));
        }

        public int GetSecondsTillStaminaUnlimEnds()
        {
            return Math.Max(0, (int) Math.Ceiling((Profile.UnlimStaminaEndDate - MainTimer.Now).TotalSeconds));
        }

        public void SetUnlimEnergyTill(DateTime endTime)
        {
            Profile.UnlimEnergyEndDate = endTime;
            m_manager.UpdateProfile();
        }

        public void SetUnlimStaminaTill(DateTime endTime)
        {
            Profile.UnlimStaminaEndDate = endTime;
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// A spending while the unlimited period runs costs nothing. Gains are capped at the
        /// maximum; the value never drops below zero.
        /// </summary>
        public void ChangeEnergy(int delta)
        {
            // Gains still apply during the unlimited period. Only spending is skipped.
            if (delta < 0 && GetSecondsTillEnergyUnlimEnds() > 0)
                return;
            Change(Profile.Energy, delta, GetMaxEnergy(), ProfileManagerConstants.EnergyRegenerationPeriodBase);
        }

        public void ChangeStamina(int delta)
        {
            if (delta < 0 && GetSecondsTillStaminaUnlimEnds() > 0)
                return;
            Change(Profile.Stamina, delta, GetMaxStamina(), ProfileManagerConstants.StaminaRegenerationPeriodBase);
        }

        private void Change(UPEnergy energy, int delta, int max, int periodSeconds)
        {
            if (delta == 0)
                return;
            // Regeneration is applied first, so points earned before this change are counted.
            bool wasAtMax = Regenerate(energy, max, periodSeconds);
            // The upper bound is the larger of the maximum and the current value. A value already
            // above the maximum is not cut, but gains cannot push past it: 12 with a maximum of 10
            // plus 5 stays 12, while 8 plus 5 becomes 10.
            energy.Current = Mathf.Clamp(energy.Current + delta, 0, Math.Max(max, energy.Current));
            // The regeneration period starts when the value first falls below the maximum.
            if (wasAtMax && energy.Current < max)
                energy.LastTime = MainTimer.Now;
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Adds one point per whole period passed since LastTime, up to the maximum, and moves
        /// LastTime on by the periods used. Returns whether the value is at the maximum.
        /// </summary>
        private bool Regenerate(UPEnergy energy, int max, int periodSeconds)
        {
            DateTime now = MainTimer.Now;
            // At or above the maximum, LastTime is left as it is.
            if (energy.Current >= max)
                return true;
            // For example, with a 300-second period and 760 seconds since LastTime, 2 periods have
            // passed. The value gains 2, LastTime moves on 600 seconds, and the remaining 160
            // seconds count towards the next point.
            int periods = (int) Math.Floor((now - energy.LastTime).TotalSeconds / periodSeconds);
            if (periods <= 0)
                return false;
            energy.Current = Math.Min(max, energy.Current + periods);
            energy.LastTime = energy.LastTime.AddSeconds((double) periods * periodSeconds);
            if (energy.Current >= max)
            {
                // Only energy raises the restored event. This is checked by reference, so stamina
                // reaching its maximum raises nothing.
                if (energy == Profile.Energy)
                    GameEventsManager.SharedInstance.OnEnergyWasRestored();
                return true;
            }
            return false;
        }

        private int GetSecondsTillIncrease(UPEnergy energy, int max, int periodSeconds)
        {
            if (Regenerate(energy, max, periodSeconds))
                return 0;
            // Continuing the example, 300 - 160 = 140 seconds until the next point.
            return Math.Max(0, periodSeconds - (int) (MainTimer.Now - energy.LastTime).TotalSeconds);
        }

        #endregion

        #region Experience

        /// <summary>
        /// Experience counted within the current level needed to reach the next one:
        /// LevelMult * Level^LevelPower + LevelAdd (110 at level 1, 140 at level 2).
        /// </summary>
        public int GetExperienceToNextLevel()
        {
            return ProfileManagerConstants.LevelMult * (int) Math.Pow(Profile.Level, ProfileManagerConstants.LevelPower)
                   + ProfileManagerConstants.LevelAdd;
        }

        /// <summary>
        /// Returns true when the gain crossed at least one level.
        /// </summary>
        public bool AddExperience(int amount)
        {
            // A zero or negative gain changes nothing and does not save.
            if (amount <= 0)
                return false;
            bool levelUp = false;
            Profile.Experience += amount;
            // Each threshold is read at the level current in the loop. For example, 100 experience
            // at level 1 plus 150 gives 250. Subtracting 110 leaves 140 at level 2, which meets
            // that threshold, so it drops to 0 at level 3.
            while (Profile.Experience >= GetExperienceToNextLevel())
            {
                Profile.Experience -= GetExperienceToNextLevel();
                Profile.Level += 1;
                levelUp = true;
                LOG.Info("Level up: " + Profile.Level);
            }
            m_manager.UpdateProfile();
            return levelUp;
        }

        #endregion

        #region Buying

        public void BuyCoins(int amount, int price, Currency currency)
        {
            m_manager.BeginUpdate();
            // Pay checks, deducts and saves before the coins are added.
            Pay(price, currency);
            Profile.Coins += amount;
            GameEventsManager.SharedInstance.OnCoinsWasBought(amount, price, currency);
            m_manager.EndUpdate();
        }

        public void BuyMoney(int amount, int price, Currency currency)
        {
            m_manager.BeginUpdate();
            Pay(price, currency);
            // Unlike the other purchases, buying money raises no event.
            Profile.Money += amount;
            m_manager.EndUpdate();
        }

        public void BuyExperience(int amount, int price, Currency currency)
        {
            m_manager.BeginUpdate();
            Pay(price, currency);
            // Experience goes through AddExperience, so a purchase can cross one or more levels.
            AddExperience(amount);
            GameEventsManager.SharedInstance.OnExperienceWasBought(amount, price, currency);
            m_manager.EndUpdate();
        }

        public void BuyReputation(int amount, int price, Currency currency)
        {
            m_manager.BeginUpdate();
            Pay(price, currency);
            Profile.Reputation += amount;
            GameEventsManager.SharedInstance.OnReputationWasBought(amount, price, currency);
            // The reputation event receives the new total, not the amount bought.
            GameEventsManager.SharedInstance.OnReputationWasRised(Profile.Reputation);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Sharing a level-up pays the profile upgrade bonus in coins.
        /// </summary>
        public void ReceiveSharingReward()
        {
            // The bonus is added without any check on how often it is received.
            Profile.Coins += ProfileManagerConstants.ProfileUpgradeBonus;
            m_manager.UpdateProfile();
        }

        private void Pay(int price, Currency currency)
        {
            // Enough funds are asserted first. Unlike the lake manager's Pay, this one also saves
            // right away.
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, price, currency);
            UserProfileResourcesHelper.DeductCost(Profile, price, currency);
            m_manager.UpdateProfile();
        }

        #endregion
    }
}
