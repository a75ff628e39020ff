/*
 * Wraps XML loot collections and per-collection multipliers. LootCollectionProbabilityWeights maps
 * live LootsCollection objects to float multipliers, so it needs the shared loots-collections
 * manager already built. LootsCollection is built in two steps. The constructor keeps only the
 * XML, and SetCrossReferences later resolves its loot links through the shared loots manager and
 * builds its Reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class LootCollectionProbabilityWeights
    {
        public LootCollectionProbabilityWeights(LootCollectionMultipliers xmlModel)
        {
            Multipliers = new Dictionary<LootsCollection, float>();

            var multipliers = xmlModel.LootCollectionMultiplier;
            // A missing multiplier list leaves the dictionary empty; a collection linked twice
            // makes Add throw.
            if (multipliers != null)
                foreach (var multiplier in multipliers)
                    Multipliers.Add(CatalogManager.Shared.LootsCollectionsManager.GetLootsCollection(multiplier.LootCollectionLink.id), multiplier.Multiplier);
        }

        public Dictionary<LootsCollection, float> Multipliers { get; private set; }

        public override string ToString()
        {
            return Multipliers.Aggregate("LootCollectionProbabilityWeights:\n", (current, multiplier) => current + ("\n\t" + multiplier.Key.XmlModel.id + "/" + multiplier.Value));
        }
    }

    public class LootsCollection
    {
        public LootsCollection(SocialFishing.Catalog.XMLModel.LootsCollection xmlModel)
        {
            XmlModel = xmlModel;
        }

        public XMLModel.LootsCollection XmlModel { get; private set; }
        public Loot[] Loots { get; private set; }
        public Reward Reward { get; private set; }

        public void SetCrossReferences()
        {
            // Loots and Reward stay null until this runs, and ToString fails before then because
            // it aggregates over Loots.
            Loots = Array.ConvertAll(XmlModel.Loots.LootLink, item => CatalogManager.Shared.LootsManager.GetLoot(item.id));

            Reward = new Reward(XmlModel.Reward);
        }

        public override string ToString()
        {
            var summary = XmlModel.id;
            summary += "\nReward: " + Reward;
            summary += "\nAggressiveness: " + XmlModel.Aggressiveness;
            summary += "\nExperienceValue: " + XmlModel.ExperienceValue;
            summary += "\nWeight: " + XmlModel.Weight;

            return Loots.Aggregate(summary + "\nLoots:", (current, item) => current + ("\n\t" + item));
        }
    }
}
