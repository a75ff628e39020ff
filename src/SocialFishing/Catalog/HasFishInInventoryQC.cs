/*
 * Builds a quest condition whose custom object is a fish species resolved through the shared fish
 * species manager from the model's link.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class HasFishInInventoryQC : BaseQCWithCustomObject<XMLModel.HasFishInInventoryQC, FishSpecies>
    {
        /// <summary>
        /// The lookup dereferences FishSpeciesLink, and the preceding predicate reports when that
        /// link is null.
        /// </summary>
        public HasFishInInventoryQC(XMLModel.HasFishInInventoryQC xmlModel) : base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.FishSpeciesLink == null,
            qc => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies (qc.FishSpeciesLink.id)
        )
        {
        }
    }
}
