/*
 * Wraps an XML food item as a countable inventory item sold singly, with a debug string that shows
 * the energy bonus under the StaminaBonus label.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class Food : BaseInventoryItem, ICountableInventoryItem
    {
        public Food(FoodItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        /// <summary>
        /// Pack size is fixed at one unit.
        /// </summary>
        public int PackSize { get { return 1; } }

        public FoodItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id
                + "\n\tStaminaBonus: " + XmlModel.EnergyBonus
                + "\n\tConditionsVariants: " + UnlockConditionVariants;
        }
    }
}
