/*
 * Builds a quest condition from its XML model. It passes the base class the optional money price,
 * description, id, a missing-link test, the linked loots collection and a count.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class CompleteLootsCollectionQC : BaseQCWithCustomObjectAndNumber<XMLModel.CompleteLootsCollectionQC, LootsCollection>
    {
        /// <summary>
        /// The lookup dereferences LootCollectionLink, so it depends on the preceding null test for
        /// models without a link.
        /// </summary>
        public CompleteLootsCollectionQC (XMLModel.CompleteLootsCollectionQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.LootCollectionLink == null,
            qc => CatalogManager.Shared.LootsCollectionsManager.GetLootsCollection(qc.LootCollectionLink.id),
            qc => qc.Count
        )
        {
        }
    }
}
