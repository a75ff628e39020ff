/*
 * Wraps an XML loot-catch model, giving the base class lambdas for money, description and id, a
 * missing-LocationLink check, a FishingLocation lookup and the model's Count.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class CatchLootQC : BaseQCWithCustomObjectAndNumber<XMLModel.CatchLootQC, FishingLocation>
    {
        public CatchLootQC(XMLModel.CatchLootQC xmlModel) 
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id, 
            (qc) => qc.LocationLink == null, 
            (qc) => CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(qc.LocationLink.id), 
            (qc) => qc.Count)
        {
        }
    }
}
