/*
 * Wraps an XML fish finder item as a chargeable inventory item, passing its id, cost, unlock
 * conditions, title, shop flag and image to BaseInventoryItem.
 */
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.Catalog
{
    public class FishFinder : BaseInventoryItem, IChargableInventoryItem
    {
        public FishFinder(FishFinderItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        public FishFinderItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tFishFinder: " + XmlModel.NumberOfUses
                + "\n\tProbabilityBonus: " + XmlModel.ProbabilityBonus
                + "\n\tConditionsVariants: " + UnlockConditionVariants;
        }

        /// <summary>
        /// The charge limit for IChargableInventoryItem is the item's NumberOfUses from XML.
        /// </summary>
        public int MaxCharge { get { return XmlModel.NumberOfUses; } }
    }
}
