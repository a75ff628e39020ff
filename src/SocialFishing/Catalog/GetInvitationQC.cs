/*
 * Builds a quest condition whose custom object is a tournament invitation, looked up by the
 * model's inventory item link in the shared inventory manager.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class GetInvitationQC : BaseQCWithCustomObject<XMLModel.GetInvitationQC, TournamentInvitation>
    {
        /// <summary>
        /// The lookup dereferences the link, which the preceding predicate reports as missing when
        /// it is null.
        /// </summary>
        public GetInvitationQC(XMLModel.GetInvitationQC xmlModel) : base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.InventoryItemLink == null,
            qc => CatalogManager.Shared.InventoryManager.GetTournamentInvitation (qc.InventoryItemLink.id)
        )
        {
        }
    }
}
