/*
 * Wraps one XML plant slot type, printed by its id; plants look these up by id through the plant
 * slot type manager.
 */
namespace SocialFishing.Catalog
{
    public class PlantSlotType
    {
        public PlantSlotType(SocialFishing.Catalog.XMLModel.PlantSlotType xmlModel)
        {
            XmlModel = xmlModel;
        }

        public SocialFishing.Catalog.XMLModel.PlantSlotType XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id;
        }
    }
}
