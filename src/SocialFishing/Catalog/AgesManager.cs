/*
 * Builds a lookup of age entries from the catalog once, keyed by each record's id. It then serves
 * single lookups by id or an array snapshot of all entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SocialFishing.Catalog
{
    public class AgesManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, AgeValue> m_agesMap;

        public AgesManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;
            // ToDictionary throws ArgumentException if two age records share an id.
            m_agesMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll (
                m_catalog.AgesCatalog.Age, item => new AgeValue(item))
            ).ToDictionary(item => item.XmlModel.id);
        }
			
		public AgeValue GetAge(string id)
		{
			IxleNor.Debug.Assert(m_agesMap.ContainsKey(id), "Collection of [AgeValue] must contain requested object with ID: '" + id + "'");
			// The indexer throws KeyNotFoundException for an id that is not in the map.
			return m_agesMap[id];
		}

        public AgeValue[] GetAllAges()
        {
            return m_agesMap.Values.ToArray();
        }
    }
}
