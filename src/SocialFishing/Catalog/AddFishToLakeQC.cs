/*
 * Quest condition for adding fish to a lake. The lake and species links are resolved to catalog
 * objects when the condition is constructed, so the species and lake managers must already be
 * loaded. A missing link leaves its property null, which means any lake or any species.
 */
namespace SocialFishing.Catalog
{
    /// <summary>
    /// Adding fish to a lake; both lake and species are optional filters.
    /// </summary>
    public class AddFishToLakeQC : BaseQCWithoutParams<XMLModel.AddFishToLakeQC>
    {
        public AddFishToLakeQC(XMLModel.AddFishToLakeQC xmlModel)
            : base(xmlModel, qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
                qc => qc.Description,
                qc => qc.id)
        {
            if (xmlModel.FishSpeciesLink != null)
            {
                FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(xmlModel.FishSpeciesLink.id);
            }
            if (xmlModel.LakeLink != null)
            {
                Lake = CatalogManager.Shared.PlayerSiteManager.GetLake(xmlModel.LakeLink.id);
            }
        }

        public Lake Lake { get; private set; }

        public FishSpecies FishSpecies { get; private set; }

        public override string ToString()
        {
            // With neither link set, this gives "AddFishToLakeQC: Any Lake/Any FishSpecies".
            return GetType().Name + ": " + (Lake == null ? "Any Lake" : Lake.XmlModel.Name) + "/" + (FishSpecies == null ? "Any FishSpecies" : FishSpecies.XmlModel.Name);
        }
    }
}
