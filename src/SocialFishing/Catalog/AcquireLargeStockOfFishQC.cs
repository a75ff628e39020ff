namespace SocialFishing.Catalog
{
    /// <summary>
    /// Acquiring Count large fish stocks of one species (a missing FishSpeciesLink: any species).
    /// </summary>
    public class AcquireLargeStockOfFishQC : BaseQCWithCustomObjectAndNumber<XMLModel.AcquireLargeStockOfFishQC, FishSpecies>
    {
        public AcquireLargeStockOfFishQC(XMLModel.AcquireLargeStockOfFishQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.FishSpeciesLink == null,
            qc => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(qc.FishSpeciesLink.id),
            qc => qc.Count)
        {
        }
    }
}
