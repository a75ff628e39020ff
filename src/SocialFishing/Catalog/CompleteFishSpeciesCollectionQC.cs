/*
 * Builds a quest condition from its XML model. It hands the base class accessors for the optional
 * money price, the description, the id, a missing-link test, the linked fish species collection
 * and a required count.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class CompleteFishSpeciesCollectionQC : BaseQCWithCustomObjectAndNumber<XMLModel.CompleteFishSpeciesCollectionQC, FishSpeciesCollection>
    {
        /// <summary>
        /// The lookup reads the link's id and would throw on a null link, which is exactly the case
        /// the preceding predicate reports.
        /// </summary>
        public CompleteFishSpeciesCollectionQC (XMLModel.CompleteFishSpeciesCollectionQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.FishSpeciesCollectionLink == null,
            qc => CatalogManager.Shared.FishSpeciesCollectionManager.GetFishSpeciesCollection(qc.FishSpeciesCollectionLink.id),
            qc => qc.Count
        )
        {
        }
    }
}
