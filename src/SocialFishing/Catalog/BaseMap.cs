/*
 * Builds a map's building and plant slots from their XML lists and serves them by 1-based index.
 * The constructor checks that each list's indexes run 1, 2, 3 without gaps. It then wraps every
 * entry with a back-reference to this map and keys the wrappers by index. Building slots link to
 * each other in a later SetCrossReferences pass, because a slot can only look up its neighbours
 * once all of them exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    [Serializable]
    public class BaseMap
    {
        public BaseMap(BuildingSlots buildingSlotsXmlModel, PlantSlots plantSlotsXmlModel)
        {
            // Walks each list, keeping the last index seen; for example, indexes 1, 2, 4 fail at 4
            // because 2 + 1 != 4.
            var i = 0;
            foreach (var item in buildingSlotsXmlModel.BuildingSlot)
            {
                Debug.Assert(i + 1 == item.Index, "Building/Plant indexes must starts from 1 and be in a raw.");
                i = item.Index;
            }
            i = 0;
            foreach (var item in plantSlotsXmlModel.PlantSlot)
            {
                Debug.Assert(i + 1 == item.Index, "Building/Plant indexes must starts from 1 and be in a raw.");
                i = item.Index;
            }

            // A repeated Index makes ToDictionary throw.
            BuildingSlots = Array.ConvertAll(buildingSlotsXmlModel.BuildingSlot,
                    item => new BuildingSlot(item, this)
                ).ToDictionary(item => item.XmlModel.Index);

            PlantSlots = Array.ConvertAll(plantSlotsXmlModel.PlantSlot,
                item => new PlantSlot(item, this)
            ).ToDictionary(item => item.XmlModel.Index);
        }

        /// <summary>
        /// Only building slots are linked here. Each one resolves its blocked slots through
        /// GetBuildingSlot, so the constructor must already have filled the building dictionary.
        /// </summary>
        public virtual void SetCrossReferences()
        {
            foreach (var building in BuildingSlots.Values)
            {
                building.SetCrossRefences();
            }
        }

        private Dictionary<int, BuildingSlot> BuildingSlots { get; set; }
        private Dictionary<int, PlantSlot> PlantSlots { get; set; }

        public BuildingSlot GetBuildingSlot(int id)
        {
            // An index that is not in the map throws KeyNotFoundException.
            return BuildingSlots[id];
        }

        public BuildingSlot[] GetAllBuildingSlots()
        {
            return BuildingSlots.Values.ToArray();
        }

        public PlantSlot GetPlantSlot(int id)
        {
            return PlantSlots[id];
        }

        public PlantSlot[] GetAllPlantSlots()
        {
            return PlantSlots.Values.ToArray();
        }

        public override string ToString()
        {
            var summary = "BuildingSlots: ";
            summary = GetAllBuildingSlots().Aggregate(summary, (current, item) => current + ("\n\t" + item));
            summary += "\nPlantSlotss: ";
            summary = GetAllPlantSlots().Aggregate(summary, (current, item) => current + ("\n\t" + item));

            return summary;
        }
    }
}
