/*
 * Wraps an XML lake purchase model, passing the base class lambdas for money, description and id,
 * a missing-LakeLink check and a Lake lookup through the player-site manager.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class BuyLakeQC : BaseQCWithCustomObject<XMLModel.BuyLakeQC, Lake>
    {

        public BuyLakeQC(XMLModel.BuyLakeQC xmlModel)
            : base(xmlModel,
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id,
            (qc) => qc.LakeLink == null,
            (qc) => CatalogManager.Shared.PlayerSiteManager.GetLake(qc.LakeLink.id))
        {
        }
    }
}
