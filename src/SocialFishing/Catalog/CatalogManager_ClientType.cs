/*
 * Builds the client type table from the catalog and derives a level for each type from its
 * attraction threshold. Constructing a ClientType only checks image paths. Rewards and possible
 * events are created in SetCrossReferences, which the manager runs over all types after every
 * catalog manager exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocialFishing.Catalog
{

	public class ClientType
	{
		public ClientType (XMLModel.ClientType xmlModel)
		{
			XmlModel = xmlModel;
			IxleNor.Debug.Assert(XmlModel.Image.Path==null || !XmlModel.Image.Path.Contains("\\"),"Invalid image url");
			IxleNor.Debug.Assert(XmlModel.AttractionLevelPicture.Path==null || !XmlModel.AttractionLevelPicture.Path.Contains("\\"),"Invalid image url");
		}
		
		public void SetCrossReferences()
		{
			Reward=new Reward(XmlModel.Reward);
			// A missing events block or event list becomes an empty array, so ToString and callers
			// can iterate directly.
			if(XmlModel.PossibleEvents==null || XmlModel.PossibleEvents.Reward==null)
			{
				PossibleEvents=new Reward[0];
			}
			else
			{
				PossibleEvents=Array.ConvertAll(XmlModel.PossibleEvents.Reward, reward => new Reward(reward));
			}
		}

		public XMLModel.ClientType XmlModel { get; private set; }
		public Reward[] PossibleEvents { get; private set; }
		public Reward Reward { get; private set; }

		public override string ToString ()
		{
			// Reads Reward, so it works only after SetCrossReferences has run.
			string result=XmlModel.id+"\n\tIncomeCoins: "+Reward.XmlModel.Coins+"\n\tMinimumAttraction: "+XmlModel.MinimumAttraction+"\n\tNumberCoefficient: "+XmlModel.NumberCoefficient+"\n\tEventChance: "+XmlModel.EventChance+"\n\tPossibleEvents:";
			return PossibleEvents.Aggregate(result, (current, item) => current + "\n\t\t"+item);
		}
	}
	
	public class ClientTypeManager
	{
		public ClientTypeManager (XMLModel.Catalog catalog)
		{
			m_catalog = catalog;
			m_clientTypesMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll(m_catalog.ClientTypesCatalog.ClientType, clientType=>new ClientType(clientType))).ToDictionary(clientType=>clientType.XmlModel.id);
		}

		public void SetCrossReferences()
		{
			foreach(var item in GetAllClientTypes())
			{
				item.SetCrossReferences();
			}
		}
		
		public ClientType GetClientType(string id)
		{
			IxleNor.Debug.Assert(m_clientTypesMap.ContainsKey(id),"Collection of [ClientType] must contain requested object with ID: '" + id + "'");
			return m_clientTypesMap[id];
		}

		/// <summary>
		/// Counts every client type whose MinimumAttraction is at or below this type's, itself
		/// included, so the lowest threshold gives level 1. With thresholds 0, 10 and 25, the type
		/// at 10 gets level 2. Types sharing a threshold get the same count, so thresholds 0, 10
		/// and 10 give both types at 10 level 3.
		/// </summary>
		public int GetClientLevel (ClientType clientType)
		{
			return Array.FindAll(m_clientTypesMap.Values.ToArray(), obj => obj.XmlModel.MinimumAttraction <= clientType.XmlModel.MinimumAttraction).Length;
		}
		
		public ClientType[] GetAllClientTypes()
		{
			return m_clientTypesMap.Values.ToArray();
		}
		
		private readonly XMLModel.Catalog m_catalog;
		private readonly Dictionary<string, ClientType> m_clientTypesMap;
	}
}
