/*
 * Quest condition tagged NoBuilding that carries a single Building, fetched from the catalog's
 * building manager by the id in BuildingLink, and no number.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.NoBuilding)]
    public class NoBuildingQC : BaseQCWithCustomObject<XMLModel.NoBuildingQC, Building>
    {
        /// <summary>
        /// The building lookup dereferences BuildingLink, so it is only usable when the null-check
        /// selector returns false.
        /// </summary>
        public NoBuildingQC(XMLModel.NoBuildingQC xmlModel) 
            : base(xmlModel, 
                    qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); }, 
                    qc => { return qc.Description; } , 
                    qc => { return qc.id; }, 
                    qc => { return qc.BuildingLink == null; },
                    qc => { return CatalogManager.Shared.BuildingManager.GetBuilding(qc.BuildingLink.id); })
        {
        }
    }
}
