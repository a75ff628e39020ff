/*
 * Builds a quest condition whose custom object is a building resolved through the shared building
 * manager, together with a count.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class HasBuildingQC : BaseQCWithCustomObjectAndNumber<XMLModel.HasBuildingQC, Building>
    {
        /// <summary>
        /// The lookup reads BuildingLink.id, so a model without a link is covered only by the null
        /// predicate before it.
        /// </summary>
        public HasBuildingQC(XMLModel.HasBuildingQC xmlModel) : base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.BuildingLink == null,
            qc => CatalogManager.Shared.BuildingManager.GetBuilding (qc.BuildingLink.id),
            qc => qc.Count
        )
        {
        }
    }
}
