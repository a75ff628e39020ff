/*
 * Wraps an XML plant-clearing model, giving the base class lambdas for money, description and id,
 * a missing-PlantSlotTypeLink check, a PlantSlotType lookup through PlantSlotTypesManager, and the
 * model's Count.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class ClearPlantQC : BaseQCWithCustomObjectAndNumber<XMLModel.ClearPlantQC, PlantSlotType>
    {
        public ClearPlantQC(XMLModel.ClearPlantQC xmlModel) 
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id, 
            (qc) => qc.PlantSlotTypeLink == null, 
            ( qc) => CatalogManager.Shared.PlantSlotTypesManager.GetSlotType(qc.PlantSlotTypeLink.id), 
            (qc) => qc.Count)
        {
        }
    }
}
