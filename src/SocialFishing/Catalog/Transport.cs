/*
 * Wraps an XML transport item as a plain inventory item, neither countable nor chargeable, keeping
 * only its id, title and unlock variants in its debug string.
 */
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.Catalog
{
    public class Transport : BaseInventoryItem
    {
        public Transport(TransportItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        public TransportItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\nConditionsVariants: " + UnlockConditionVariants;
        }
    }
}
