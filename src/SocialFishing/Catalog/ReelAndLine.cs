/*
 * Wraps an XML reel-and-line item as a plain inventory item, neither countable nor chargeable,
 * with a debug string listing its retrieve, strength and capacity values.
 */
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.Catalog
{
    public class ReelAndLine : BaseInventoryItem
    {
        /// <summary>
        /// UnlockConditions must be non-null in XML, as the base call reads its UnlockCondition
        /// directly.
        /// </summary>
        public ReelAndLine(ReelAndLineItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        public ReelAndLineItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tLineRetrieve: " + XmlModel.LineRetrieve
                + "\n\tLineStrength: " + XmlModel.LineStrength
                + "\n\tLineCapacity: " + XmlModel.LineCapacity
                + "\n\tConditionsVariants: " + UnlockConditionVariants;
        }
    }
}
