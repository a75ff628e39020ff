/*
 * Wraps an XML plant whose allowed slot types are resolved by id through the shared plant slot
 * type manager in a separate SetCrossReferences pass.
 */
using System;
using System.Linq;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class Plant
    {
        public Plant(SocialFishing.Catalog.XMLModel.Plant xmlModel)
        {
            XmlModel = xmlModel;
        }

        public XMLModel.Plant XmlModel { get; private set; }
        public PlantSlotType[] PlantSlotTypes { get; private set; }

        public void SetCrossReferences()
        {
            // PlantSlotTypes is null until this runs, so calling ToString before it throws.
            PlantSlotTypes = Array.ConvertAll(XmlModel.SlotTypes.SlotTypeLink, item => CatalogManager.Shared.PlantSlotTypesManager.GetSlotType(item.id));
        }

        public override string ToString()
        {
            var summary = XmlModel.id;
            summary += "\n\tSlotTypes: ";
            summary = PlantSlotTypes.Aggregate(summary, (current, slotType) => current + ("\n\t\t" + slotType));

            return summary;
        }
    }
}
