/*
 * Wraps an XML rod as a plain inventory item, neither countable nor chargeable, and prints its
 * power, action and length for debugging.
 */
using System;
using SocialFishing.Catalog.XMLModel;
namespace SocialFishing.Catalog
{
    public class Rod : BaseInventoryItem
    {
        /// <summary>
        /// The base call dereferences UnlockConditions, so a rod without that XML element throws
        /// here.
        /// </summary>
        public Rod(RodItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        public RodItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tPower: " + XmlModel.Power
                + "\n\tAction: " + XmlModel.Action
                + "\n\tLength: " + XmlModel.Length
                + "\n\tConditionsVariants: " + UnlockConditionVariants;
        }
    }
}
