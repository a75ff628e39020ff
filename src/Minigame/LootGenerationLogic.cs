/*
 * Picks what loot, if any, a cast brings up. Each collection's location weight gets the fish
 * finder bonus when loot is visible in the finder, a no-loot entry with a fixed weight is added,
 * and one collection is drawn by weight. A collection without a model means nothing is caught and
 * yields null. Otherwise one of its loots is chosen uniformly and wrapped with the collection's
 * weight, aggressiveness and experience value and a fixed loot strength.
 */
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using UnityEngine;

namespace Minigame
{
    public class LootGenerationLogic
    {
        public LootGenerationLogic()
        {
        }

        ////////////////////////////////////////////////////////////////////////////////

        public static LootInstance GenerateLootToCatch(
            FishingLocationWrapper location,
            UPFishFinder fishFinder,
            bool isLootVisibleInFishFinder )
        {
            var collections = location.LootCollectionProbabilityWeights;
            var collectionProbailityMuls = new System.Collections.Generic.Dictionary<LootsCollection, float>();
            
            float bonus = 0.0f;
            // Unlike the species selection, the bonus is added to every collection, not to one
            // entry.
            if ( isLootVisibleInFishFinder && fishFinder != null )
            {
                bonus = fishFinder.ProbabilityBonus;
            }

            foreach ( var collectionWeight in collections )
            {
                collectionProbailityMuls[collectionWeight.Key] = collectionWeight.Value + bonus;
            }
			// The no-loot entry; its missing model is what makes the result null below.
			collectionProbailityMuls.Add (new LootsCollection(null), CatchableGenerationConstants.NoLootWeight);

            var selectedCollection = SelectFromDictionary<LootsCollection>.SelectRandomKey( collectionProbailityMuls );
            
            return SelectLootInstanceForCollection( selectedCollection );
        }
        
        ////////////////////////////////////////////////////////////////////////////////

        private static LootInstance SelectLootInstanceForCollection ( LootsCollection lootsCollection )
        {
            if ( lootsCollection.XmlModel == null )
            { //nothing is caught
                return null;
            }

            // Integer Random.Range excludes the upper bound, so every index it returns is valid
            // for a non-empty Loots array.
            int lootIndex = UnityEngine.Random.Range( 0, lootsCollection.Loots.Length );
            SocialFishing.Catalog.Loot lootModel = lootsCollection.Loots[lootIndex];
            // Weight and aggressiveness come from the collection rather than the individual loot,
            // and the experience value is truncated toward zero.
            return new LootInstance( lootModel, 
                                     lootsCollection.XmlModel.Weight,
                                     lootsCollection.XmlModel.Aggressiveness,
                                     CatchableGenerationConstants.LootStrenght,
                                     (int)lootsCollection.XmlModel.ExperienceValue);
        }
    }

}
