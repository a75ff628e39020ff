/*
 * Wraps one XML building slot, resolving its slot type at construction and its blocked neighbour
 * slots in a second pass through the owning BaseMap.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class BuildingSlot
    {
        public BuildingSlot(SocialFishing.Catalog.XMLModel.BuildingSlot xmlModel, BaseMap baseMap)
        {
            XmlModel = xmlModel;

            // The shared building slot type manager must be loaded before any BaseMap is built,
            // since the type is looked up here.
            SlotType = CatalogManager.Shared.BuildingSlotTypesManager.GetSlotType(XmlModel.SlotTypeLink.id);
            BaseMap = baseMap;
        }

        public void SetCrossRefences()
        {
            // BlockedBuildingSlots stays null until this runs. A missing list or link array gives
            // an empty array, while a link to an absent index throws from the map's dictionary.
            if (XmlModel.BlockedBuildingSlots != null && XmlModel.BlockedBuildingSlots.BlockedBuildingSlotLink != null)
            {
                BlockedBuildingSlots = Array.ConvertAll(
                    XmlModel.BlockedBuildingSlots.BlockedBuildingSlotLink,
                    item => BaseMap.GetBuildingSlot(item.index));
            }
            else
            {
                BlockedBuildingSlots = new BuildingSlot[0];
            }
        }

        public XMLModel.BuildingSlot XmlModel { get; private set; }
        public BuildingSlotType SlotType { get; private set; }
        public BuildingSlot[] BlockedBuildingSlots { get; private set; }
        public BaseMap BaseMap { get; private set; }

        public override string ToString()
        {
            return XmlModel.Index + "/" + SlotType;
        }
    }
}
