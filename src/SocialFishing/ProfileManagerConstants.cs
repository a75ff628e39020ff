namespace SocialFishing
{
    public class ProfileManagerConstants
    {
        // ================================
        //  experience requiremens
        //
        public const int LevelMult = 10;
        /// <summary>
        /// Experience requirement inputs: a multiplier, an exponent and an additive term.
        /// </summary>
        public const int LevelPower = 2;
        public const int LevelAdd = 100;
        public const int ProfileUpgradeBonus = 10;

        // ================================
        // energy and stamina
        //
        public const int StaminaBaseDecreaseWithCast = 1;         // срабатывает при закидывании
        /// <summary>
        /// Extra stamina per cast in hot weather, added to the base cost of 1.
        /// </summary>
        public const int StaminaDecreaseWithCastInHot = 1;        // определяет, на сколько увеличивается расход stamina при жаре

        public const int EnergyCostForServeClient = 1;  // тратится на обслуживание клиента
        public const int ExperienceGainForServeClient = 10;

        public const int EnergyCostForCreateBuilding = 1;  // тратится на создание любого здания
        public const int ExperienceGainForCreateBuilding = 10;

        /// <summary>
        /// Spent on any process that runs on a timer.
        /// </summary>
        public const int EnergyCostForGatherResources = 1;  // тратится на любой процесс, который идет по таймеру
        public const int ExperienceGainForGatherResources = 10;

        /// <summary>
        /// Regeneration and decrease periods are in seconds if matched with the records period: 300
        /// is five minutes, 60 is one minute with mosquitoes.
        /// </summary>
        public const int StaminaRegenerationPeriodBase = 300;
        public const int StaminaDecreasePeriodWithMosquites = 60;

        public const int EnergyRegenerationPeriodBase = 300;

        public const int MaximumStaminaBase = 10;
        public const int MaximumEnergyBase = 10;

        // ================================
        // clients generation
        //
        public const int ClientsGenerationPeriodBase = 360;

        // ================================
        // Gui logic
        //

        public const float FixItemCostRate = 0.2f;

        /// <summary>
        /// Item sells for half its cost, or a fifth if broken; repair also costs a fifth.
        /// </summary>
        public const float SellItemCostRate = 0.5f;
        public const float SellBrokenItemCostRate = 0.2f;

        /// <summary>
        /// One unit of Money is worth 250 coins.
        /// </summary>
        public const float MoneyToCoinsConversionRate = 250f;

        public const float SellBuildingCostRate = 0.5f;

        public const float MoneyToFinishBreedingOrRemovingBase = 3f;
        public const float MoneyToSpeedUpTournamentTimeToStartBase = 3f;

        public const float BestForFishSpecieMultiplier = 5f; // multiplier for best fish specie bait slot
        public const float UsedForFishSpecieMultiplier = 3f; // multiplier for fish specie that uses this bait for fishing

        /// <summary>
        /// 86400 seconds, one day.
        /// </summary>
        public const int RecordsRewardGenerationPeriodSeconds = 60 * 60 * 24; // Once a day, user can receive an additional reward for records reached
        public const int RecordsTableSize = 10; // Number of accounts in records table for each term
        /// <summary>
        /// Only the top 3 of the 10-row records table are rewarded.
        /// </summary>
        public const int RecordsTopPlacesThatGetRewards = 3; //number of people in top that receives record rewards
    }
}
