/*
 * Wraps a parsed bait record as a countable inventory item, passing its shared fields to the base
 * class and building a species probability weight table from the record's species list.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
	public class Baits : BaseInventoryItem, ICountableInventoryItem
	{
		public Baits( BaitsItem xmlModel )
			: base( xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image )
		{
			XmlModel = xmlModel;

			FishSpecies = new FishSpeciesProbabilityWeights( XmlModel.SpeciesList );
		}

        /// <summary>
        /// The pack size is the record's Number field, which ToString also prints.
        /// </summary>
        public int PackSize { get { return XmlModel.Number; } }

		public BaitsItem XmlModel { get; private set; }
		public FishSpeciesProbabilityWeights FishSpecies { get; private set; }

		public override string ToString()
		{
			return XmlModel.id + "/" + Title + "\n\tNumber: " + XmlModel.Number + "\nSpecies:ConditionsVariants: " + UnlockConditionVariants + "\n" + FishSpecies;
		}
	}
}
