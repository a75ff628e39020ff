/*
 * Wraps a parsed clothing record as an inventory item, passing its shared fields to the base
 * class. Unlike Baits and Drink, it does not implement ICountableInventoryItem, so it has no pack
 * size.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class Cloth : BaseInventoryItem
    {
		public Cloth( ClothItem xmlModel )
			: base( xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image )
        {
            XmlModel = xmlModel;
        }

        #region Properties
        public ClothItem XmlModel { get; private set; }
        #endregion
		
		public override string ToString()
		{
			return XmlModel.id + "/" + Title + "ConditionsVariants: " + UnlockConditionVariants;
		}
    }
}
