/*
 * Wraps an XML lure item as a countable inventory item of pack size one, passing its shared fields
 * to BaseInventoryItem and turning its species list into probability weights when constructed.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class Lure : BaseInventoryItem, ICountableInventoryItem
    {
        /// <summary>
        /// UnlockConditions must be non-null in XML, since the base call reads its UnlockCondition
        /// directly.
        /// </summary>
        public Lure(LureItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;

            AffectedFishSpecies = new FishSpeciesProbabilityWeights(XmlModel.SpeciesList);
        }

        public int PackSize { get { return 1; } }

        public LureItem XmlModel { get; private set; }
        public FishSpeciesProbabilityWeights AffectedFishSpecies { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\nConditionsVariants: " + UnlockConditionVariants
                + "\nFishSpecies:\n" + AffectedFishSpecies;
        }
    }
}
