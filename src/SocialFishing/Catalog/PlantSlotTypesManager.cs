/*
 * Loads all plant slot types from the catalog into a map keyed by XML id and serves them. It has
 * no linking pass, so it only needs to exist before plants resolve their slot types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class PlantSlotTypesManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, PlantSlotType> m_slotTypesMap;

        public PlantSlotTypesManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;

            m_slotTypesMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.PlantSlotTypesCatalog.PlantSlotType, item => new PlantSlotType(item)))
                .ToDictionary(item => item.XmlModel.id);
        }

        public PlantSlotType GetSlotType(string id)
        {
            var systemName = "PlantSlotType";
            // A missing id fails the assertion, and then the indexer throws KeyNotFoundException.
            Debug.Assert(m_slotTypesMap.ContainsKey(id), "Collection of [" + systemName + "] must contain requested object with ID: '" + id + "'");
            return m_slotTypesMap[id];
        }

        public PlantSlotType[] GetAllSlotTypes()
        {
            return m_slotTypesMap.Values.ToArray();
        }
    }
}
