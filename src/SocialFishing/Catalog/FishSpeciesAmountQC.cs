/*
 * Builds a quest condition from its XML model. It resolves an optional lake and fish species
 * through the shared catalog managers and keeps the model's amount. The base class gets only
 * price, description and id.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
	public class FishSpeciesAmountQC : BaseQCWithoutParams<XMLModel.FishSpeciesAmountQC>, IQuestCondition
	{
        public Lake        Lake { get; private set; }
        public FishSpecies FishSpecies { get; private set; }

        public FishSpeciesAmountQC(XMLModel.FishSpeciesAmountQC xmlModel) : base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id
        )
        {
            // Each link is optional, and when it is absent the matching property stays null.
            if (xmlModel.LakeLink != null)
                Lake = CatalogManager.Shared.PlayerSiteManager.GetLake (xmlModel.LakeLink.id);
            if (xmlModel.FishSpeciesLink != null)
                FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies (xmlModel.FishSpeciesLink.id);
            this.Amount = xmlModel.Amount;
        }

        /// <summary>
        /// Assigned from the model in the constructor, and the private setter stops code outside
        /// this class from changing it.
        /// </summary>
        public FishSpeciesAmount Amount
        {
            get; private set;
        }
	}
}
