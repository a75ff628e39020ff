namespace SocialFishing.Catalog
{
    /// <summary>
    /// Plant slot on the base map; its slot type resolves at construction.
    /// </summary>
    public class PlantSlot
    {
        public PlantSlot(XMLModel.PlantSlotsPlantSlot xmlModel, BaseMap baseMap)
        {
            XmlModel = xmlModel;

            // Plant slot types must be loaded before the map is built.
            SlotType = CatalogManager.Shared.PlantSlotTypesManager.GetSlotType(XmlModel.SlotTypeLink.id);
            BaseMap = baseMap;
        }

        public XMLModel.PlantSlotsPlantSlot XmlModel { get; private set; }
        public PlantSlotType SlotType { get; private set; }
        public BaseMap BaseMap { get; private set; }

        public override string ToString()
        {
            return XmlModel.Index + "/" + SlotType;
        }
    }
}
