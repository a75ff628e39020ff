namespace SocialFishing.Catalog
{
    /// <summary>
    /// Building Count buildings of one type (a missing BuildingLink: any type).
    /// </summary>
    public class BuildBuildingQC : BaseQCWithCustomObjectAndNumber<XMLModel.BuildBuildingQC, Building>
    {
        public BuildBuildingQC(XMLModel.BuildBuildingQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.BuildingLink == null,
            qc => CatalogManager.Shared.BuildingManager.GetBuilding(qc.BuildingLink.id),
            qc => qc.Count)
        {
        }
    }
}
