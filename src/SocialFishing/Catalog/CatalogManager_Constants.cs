/*
 * Exposes catalog constants by id as raw strings, with an integer view parsed on demand. Values
 * are stored exactly as the XML gives them, and no conversion happens at load time.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocialFishing.Catalog
{

	public class CatalogConstant
	{
		public CatalogConstant (XMLModel.ConstantsCatalogConstant xmlModel)
		{
			XmlModel = xmlModel;
		}

		public XMLModel.ConstantsCatalogConstant XmlModel { get; private set; }

		public override string ToString()
		{
			return XmlModel.id;
		}
	}
	
	public class ConstantsManager
	{
		public ConstantsManager (XMLModel.Catalog catalog)
		{
			m_catalog = catalog;
			m_constantsMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll(m_catalog.ConstantsCatalog.Constant, item=>new CatalogConstant(item))).ToDictionary(item=>item.XmlModel.id);
		}

		
		public CatalogConstant GetConstant(string id)
		{
			IxleNor.Debug.Assert(m_constantsMap.ContainsKey(id),"Collection of [CatalogConstant] must contain requested object with ID: '" + id + "'");
			return m_constantsMap[id];
		}

		/// <summary>
		/// Parses the string on every call, so "25" gives 25. A non-numeric value throws
		/// FormatException, and a value beyond int range throws OverflowException.
		/// </summary>
		public int GetIntConstant(string id)
		{
			return int.Parse(GetStringConstant(id));
		}

		public string GetStringConstant(string id)
		{
			return GetConstant(id).XmlModel.value;
		}
		
		public CatalogConstant[] GetAllConstants()
		{
			return m_constantsMap.Values.ToArray();
		}
		
		private readonly XMLModel.Catalog m_catalog;
		private readonly Dictionary<string, CatalogConstant> m_constantsMap;
	}
	
}
