/*
 * Quest condition tagged RemoveFishFromLake that can narrow to one lake and one fish species. Each
 * is resolved from the shared catalog managers during construction, so those managers must be
 * loaded before this object is built.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.RemoveFishFromLake)]
    public class RemoveFishFromLakeQC : BaseQCWithoutParams<XMLModel.RemoveFishFromLakeQC>
    {
        public RemoveFishFromLakeQC(XMLModel.RemoveFishFromLakeQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; })
        {
            // A missing link leaves the matching property null, which ToString reports as "Any".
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
            // With no lake link and a species named Pike, this gives "RemoveFishFromLakeQC: Any
            // Lake/Pike".
            return GetType().Name + ": " + (Lake == null ? "Any Lake" : Lake.XmlModel.Name) + "/" + (FishSpecies == null ? "Any FishSpecies" : FishSpecies.XmlModel.Name);
        }
    }
}
