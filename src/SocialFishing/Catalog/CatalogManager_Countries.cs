/*
 * Indexes countries from the catalog by id and exposes their names. A duplicate id in the XML
 * makes the constructor throw, and an unknown id fails the assert and then the dictionary lookup.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocialFishing.Catalog
{
	public class CountryValue
	{
		public CountryValue (XMLModel.Country xmlModel)
		{
			XmlModel = xmlModel;
		}

		public XMLModel.Country XmlModel { get; private set; }
		public string Name => XmlModel.Name;

		public override string ToString()
		{
			return XmlModel.id;
		}
	}

	public class CountriesManager
	{
		public CountriesManager (XMLModel.Catalog catalog)
		{
			m_catalog = catalog;
			m_countriesMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll(m_catalog.CountriesCatalog.Country, item=>new CountryValue(item))).ToDictionary(item=>item.XmlModel.id);
		}

		
		public CountryValue GetCountry(string id)
		{
			IxleNor.Debug.Assert(m_countriesMap.ContainsKey(id),"Collection of [CountryValue] must contain requested object with ID: '" + id + "'");
			return m_countriesMap[id];
		}

		/// <summary>
		/// Returns a new array built from the map on each call.
		/// </summary>
		public CountryValue[] GetAllCountries()
		{
			return m_countriesMap.Values.ToArray();
		}
		
		private readonly XMLModel.Catalog m_catalog;
		private readonly Dictionary<string, CountryValue> m_countriesMap;
	}
	
}
