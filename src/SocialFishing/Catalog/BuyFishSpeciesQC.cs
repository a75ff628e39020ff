/*
 * Wraps an XML fish-species purchase model, giving the base class lambdas that read its money
 * value, description and id, detect a missing link, and look up the linked FishSpecies.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class BuyFishSpeciesQC : BaseQCWithCustomObject<XMLModel.BuyFishSpeciesQC, FishSpecies>
    {

        public BuyFishSpeciesQC(XMLModel.BuyFishSpeciesQC xmlModel) : 
            base(xmlModel,
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id, 
            (qc) =>  qc.FishSpeciesLink == null, 
            ( qc) => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(qc.FishSpeciesLink.id))
        {
        }
    }
}
