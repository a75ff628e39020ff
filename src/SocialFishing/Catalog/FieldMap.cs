namespace SocialFishing.Catalog
{
    /// <summary>
    /// The field of the player's site: a base map with no lake.
    /// </summary>
    public class FieldMap : BaseMap
    {
        public FieldMap(XMLModel.PlayerSiteField xmlModel)
            : base(xmlModel.BuildingSlots, xmlModel.PlantSlots)
        {
            XmlModel = xmlModel;
        }

        public XMLModel.PlayerSiteField XmlModel { get; private set; }

        public override string ToString()
        {
            return "Field\n" + base.ToString();
        }
    }
}
