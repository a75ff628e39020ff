/*
 * Builds every gift from the XML catalog at construction, keyed by id, and resolves all their
 * unlock conditions and items in SetCrossReferences, which needs the inventory manager already
 * reachable through CatalogManager.Shared.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class GiftsManager {
		private readonly Dictionary<string, Gift> m_giftsMap;
		private readonly SocialFishing.Catalog.XMLModel.Catalog m_catalog;

		public GiftsManager(SocialFishing.Catalog.XMLModel.Catalog catalog) {
			m_catalog = catalog;
			m_giftsMap =
				System.Array.ConvertAll(
					m_catalog.GiftsCatalog.Gift,
					item => new Gift(item)).CreateList().ToDictionary(item => item.XmlModel.id);
		}

		public void SetCrossReferences() {
			System.Array.ForEach(GetAllGifts(), gift => gift.SetCrossReferences());
		}

		/// <summary>
		/// Unknown ids trip the assert before the indexer throws KeyNotFoundException.
		/// </summary>
		public Gift GetGift(string id) {
			Debug.Assert(m_giftsMap.ContainsKey(id), "Collection of [Gift] must contain requested object with ID: '" + id + "'");
			return m_giftsMap[id];
		}

		public Gift[] GetAllGifts() {
			return m_giftsMap.Values.ToArray();
		}
	}
}
