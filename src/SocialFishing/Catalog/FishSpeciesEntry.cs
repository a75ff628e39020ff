namespace SocialFishing.Catalog
{
    /// <summary>
    /// A species a lake can hold, with the amount a new lake starts with.
    /// </summary>
    public class FishSpeciesEntry
    {
        public FishSpeciesEntry(XMLModel.PlayerSiteLakeFishSpeciesEntry xmlModel)
        {
            XmlModel = xmlModel;
            FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(XmlModel.FishSpeciesLink.id);
        }

        public XMLModel.PlayerSiteLakeFishSpeciesEntry XmlModel { get; private set; }
        public FishSpecies FishSpecies { get; private set; }

        public XMLModel.FishSpeciesAmount StartAmount
        {
            get { return XmlModel.StartAmount; }
        }

        public override string ToString()
        {
            return FishSpecies.XmlModel.id + "/" + StartAmount + (XmlModel.Restricted ? "/restricted" : "");
        }
    }
}
