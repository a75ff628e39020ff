/*
 * Picks what a cast yields: loot generation runs first, and a fish is generated only when it
 * returns null. Both steps get the location and the inventory's fish finder, while bait, rod,
 * working chums and player level reach only the fish step.
 */
using UnityEngine;
using Minigame;
using SocialFishing.Catalog;

namespace Minigame
{
    public class CatchableGenerationLogic
    {
        public CatchableGenerationLogic()
        {
        }


        /// <summary>
        /// inventory is dereferenced before either generator runs, so it must be non-null.
        /// isLootInFishFinder feeds only the loot step. specVisibleInFinder, playerLevel and
        /// extraStrong feed only the fish step.
        /// </summary>
        public static Catchable GenerateCatchableToCatch(
            FishingLocationWrapper location,
            InventoryWrapper inventory,
            FishFood[] workingChums,
            int playerLevel,
            FishSpecies specVisibleInFinder,
            bool isLootInFishFinder,
            bool extraStrong)
        {


            Catchable catchable = LootGenerationLogic.GenerateLootToCatch(location, inventory.FishFinder, isLootInFishFinder);
            // A non-null loot result is returned as is, and no fish is generated for this cast.
            if (catchable == null)
            {

                catchable = FishGenerationLogic.GenerateFishToCatch(
                    location,
                    inventory.FishFinder,
                    specVisibleInFinder,
                    inventory.Bait,
                    workingChums,
                    inventory.Rod,
                    playerLevel,
                    extraStrong);
            }

            return catchable;
        }
    }
}
