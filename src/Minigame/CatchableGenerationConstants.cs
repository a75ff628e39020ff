/*
 * Holds compile-time float and int tuning constants for catch generation. Because they are const,
 * their values are copied into every piece of code that reads them at compile time, so changing
 * one requires rebuilding that code.
 */
namespace Minigame
{
    public class CatchableGenerationConstants
    {
        public const float NoLootWeight = 1000;
        public const float LootStrenght = 1;
        /// <summary>
        /// The two strength coefficients are a maximum and minimum pair, 1 and 0.5. Keep the
        /// minimum at or below the maximum.
        /// </summary>
        public const float FishStrenghtMaxCoef = 1;
        public const float FishStrenghtMinCoef = 0.5f;
        public const float DefaultBaitWeightCoef = 0.01f;
        public const float DefaultChumWeightCoef = 1.0f;
        public const float CrapWeight = 50.0f;
        public const float RodCoefWeightSFactor = 5.0f;
        public const float StrongFishMult = 1.5f;
        public const float MinRodLength = 4.0f;
        public const float MaxRodLength = 14.0f;
        public const float FishExpBonusOnRelease = 0.2f;
        public const float TrothyFishMult = 1.8f;
        public const int FishFinderChangePeriod = 3;
        public const int DoNotGenerateHardRoeUntil = 7;
        public const int DoNotGenerateCrapUntil = 1;
    }

}
