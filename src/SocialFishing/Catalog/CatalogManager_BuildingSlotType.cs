/*
 * Wraps each building slot type from the catalog model and indexes it by id so buildings can
 * resolve their slot links. The manager needs only the catalog and has no linking step, so it can
 * be queried as soon as it is constructed.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocialFishing.Catalog
{

	public class BuildingSlotType
	{
		public BuildingSlotType (XMLModel.BuildingSlotType xmlModel)
		{
			XmlModel = xmlModel;
		}

		public XMLModel.BuildingSlotType XmlModel { get; private set; }

		public override string ToString()
		{
			return XmlModel.id;
		}
	}
	
	public class BuildingSlotTypesManager
	{
		public BuildingSlotTypesManager (XMLModel.Catalog catalog)
		{
			m_catalog = catalog;
			m_slotTypesMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll(m_catalog.BuildingSlotTypesCatalog.BuildingSlotType, item=>new BuildingSlotType(item))).ToDictionary(item=>item.XmlModel.id);
		}

		
		/// <summary>
		/// An unknown id fails the assert and then makes the dictionary indexer throw.
		/// </summary>
		public BuildingSlotType GetSlotType(string id)
		{
			IxleNor.Debug.Assert(m_slotTypesMap.ContainsKey(id),"Collection of [BuildingSlotType] must contain requested object with ID: '" + id + "'");
			return m_slotTypesMap[id];
		}
		
		public BuildingSlotType[] GetAllSlotTypes()
		{
			return m_slotTypesMap.Values.ToArray();
		}
		
		private readonly XMLModel.Catalog m_catalog;
		private readonly Dictionary<string, BuildingSlotType> m_slotTypesMap;
	}
	
}
