/*
 * Pairs a stored client record with its ClientType catalog entry and keeps the record's type id
 * and the cached entry in step. Loading a record or setting ClientType goes through SetType, which
 * writes both of them. Count reads and writes the record directly.
 */
using SocialFishing.Catalog;
using IxleNor;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPClient
	{
		readonly JMClient m_clientRaw;
		ClientType m_clientType;
		
		public UPClient(ClientType clientType)
		{
			var rawItem = new JMClient();
			rawItem.type = clientType.XmlModel.id;
			m_clientRaw = rawItem;
			
			m_clientType = clientType;
			// A client made from a catalog type starts with a count of 1.
			Count = 1;
		}
		
		public UPClient(JMClient clientRaw)
		{
			m_clientRaw = clientRaw;			
			SetType(m_clientRaw.type);
		}
		
		public JMClient ClientRaw { get { return m_clientRaw; } }
		
		public ClientType ClientType 
		{ 
			get 
			{
				return m_clientType;
			} 
			set 
			{
				SetType(value);
			}
		}
		
		public int Count
		{
			get
			{
				return m_clientRaw.count;
			}
			set
			{
				m_clientRaw.count = value;
			}
		}
		
		/// <summary>
		/// Loading a record resolves the id through the shared catalog's ClientTypeManager, so the
		/// catalog must be ready before this constructor runs.
		/// </summary>
		void SetType(string clientType)
		{
			m_clientType = CatalogManager.Shared.ClientTypeManager.GetClientType(clientType);
			m_clientRaw.type = clientType;
		}

		void SetType(ClientType clientType)
		{
			m_clientType = clientType;
			m_clientRaw.type = clientType.XmlModel.id;
		}
	}
}
