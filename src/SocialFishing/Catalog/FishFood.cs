/*
 * Wraps an XML fish food item as a countable inventory item, passing its shared fields to
 * BaseInventoryItem and turning its affected species list into probability weights at
 * construction.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class FishFood : BaseInventoryItem, ICountableInventoryItem
    {
        /// <summary>
        /// The base call reads UnlockConditions.UnlockCondition directly, so that XML element is
        /// required.
        /// </summary>
        public FishFood(FishFoodItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;

            AffectedFishSpecies = new FishSpeciesProbabilityWeights(XmlModel.AffectedFishSpecies);
        }

        /// <summary>
        /// Each pack holds one unit.
        /// </summary>
        public int PackSize { get { return 1; } }

        public FishFoodItem XmlModel { get; private set; }
        public FishSpeciesProbabilityWeights AffectedFishSpecies { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tDurationTime: " + XmlModel.DurationTime
                + "\n\tConditionsVariants: " + UnlockConditionVariants
                + "\nAffectedFishSpecies:\n" + AffectedFishSpecies;
        }

    }
}
