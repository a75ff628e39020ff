/*
 * Loads all plants from the catalog into a map keyed by XML id, serves lookups, and runs each
 * plant's linking pass. SetCrossReferences must follow creation of the shared plant slot type
 * manager, which each plant queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class PlantsManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, Plant> m_plantsMap;

        public PlantsManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;

            // A repeated plant id makes ToDictionary throw.
            m_plantsMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.PlantsCatalog.Plant, item => new Plant(item)))
                .ToDictionary(item => item.XmlModel.id);
        }

        public void SetCrossReferences()
        {
            foreach (var plant in GetAllPlants())
            {
                plant.SetCrossReferences();
            }
        }

        public Plant GetPlant(string id)
        {
            var systemName = "Plant";
            // An unknown id fails the assertion, then the indexer throws KeyNotFoundException.
            Debug.Assert(m_plantsMap.ContainsKey(id), "Collection of [" + systemName + "] must contain requested object with ID: '" + id + "'");
            return m_plantsMap[id];
        }

        public Plant[] GetAllPlants()
        {
            return m_plantsMap.Values.ToArray();
        }
    }
}
