using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// The player's site: one field map and the lakes, keyed by lake id.
    /// </summary>
    public class PlayerSiteManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, Lake> m_lakesMap;

        public PlayerSiteManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;
            // Slot types must be loaded already: the maps resolve them while being built.
            FieldMap = new FieldMap(m_catalog.PlayerSite.Field);
            m_lakesMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.PlayerSite.Lake, item => new Lake(item))).ToDictionary(item => item.XmlModel.id);
        }

        public FieldMap FieldMap { get; private set; }

        public void SetCrossReferences()
        {
            FieldMap.SetCrossReferences();
            foreach (var lake in GetAllLakes())
            {
                lake.SetCrossReferences();
            }
        }

        public Lake GetLake(string id)
        {
            Debug.Assert(m_lakesMap.ContainsKey(id), "Collection of [Lake] must contain requested object with ID: '" + id + "'");
            return m_lakesMap[id];
        }

        public Lake[] GetAllLakes()
        {
            return m_lakesMap.Values.ToArray();
        }
    }
}
