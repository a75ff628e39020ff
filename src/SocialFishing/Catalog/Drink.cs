/*
 * Wraps a parsed drink record as a countable inventory item, passing its shared fields to the base
 * class and keeping the record for values such as StaminaBonus.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class Drink : BaseInventoryItem, ICountableInventoryItem
    {
		#region Constructor
		public Drink( DrinkItem xmlModel )
			: base( xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image )
        {
            XmlModel = xmlModel;
        }
		#endregion

        #region Properties
        /// <summary>
        /// Fixed at one, unlike Baits, which reads its pack size from the record.
        /// </summary>
        public int PackSize { get { return 1; } }
        public DrinkItem XmlModel { get; private set; }
        #endregion
		
		public override string ToString()
		{
			return XmlModel.id + "/" + Title + "\n\tEnergyBonus:" + XmlModel.StaminaBonus + "\n\tConditionsVariants: " + UnlockConditionVariants;
		}
	}
}
