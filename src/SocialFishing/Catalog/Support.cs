/*
 * Wraps an XML support item as a plain inventory item, neither countable nor chargeable, whose
 * debug string shows its Efficienty value.
 */
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.Catalog
{
    public class Support : BaseInventoryItem
    {
        /// <summary>
        /// The base call reads UnlockConditions.UnlockCondition, so that XML element is required.
        /// </summary>
        public Support(SupportItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        public SupportItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tConditionsVariants: " + UnlockConditionVariants
                + "\n\tEfficienty: " + XmlModel.Efficienty;
        }
    }
}
