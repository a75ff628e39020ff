using System.Collections.Generic;
using log4net;

namespace SocialFishing
{
	/// <summary>
	/// Addresses of equal servers (comma separated in the settings). A failed address is dropped
	/// until none is left; then the pool starts over with all of them.
	/// </summary>
	public class ServerAddressPool
	{
		private static ILog LOG = LogManager.GetLogger(typeof(ServerAddressPool));

		private readonly string[] m_allAddresses;
		private readonly List<string> m_addresses = new List<string>();

		public ServerAddressPool(string addresses)
		{
			List<string> all = new List<string>();
			foreach (string address in (addresses ?? string.Empty).Split(','))
			{
				if (address.Trim().Length > 0)
					all.Add(address.Trim().TrimEnd('/'));
			}
			m_allAddresses = all.ToArray();
			m_addresses.AddRange(m_allAddresses);
		}

		public string GetAddress()
		{
			return m_addresses.Count > 0 ? m_addresses[0] : string.Empty;
		}

		public void RemoveAddress(string address)
		{
			if (!m_addresses.Remove(address))
				return;
			LOG.Warn("Server address removed from pool: " + address);
			if (m_addresses.Count == 0)
				m_addresses.AddRange(m_allAddresses);
		}
	}
}
