/*
 * Builds the in-app purchase products from the catalog XML and keys them by their XML id. It links
 * them to the rest of the catalog in a separate pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// In-app products by id.
    /// </summary>
    public class PurchaseProductsManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly Dictionary<string, PurchaseProduct> m_productsMap;

        public PurchaseProductsManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;
            // ToDictionary throws if two products share an id.
            m_productsMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.PurchaseProductsCatalog.PurchaseProduct, item => new PurchaseProduct(item))).ToDictionary(item => item.XmlModel.id);
        }

        /// <summary>
        /// Call this after the other catalog data is loaded, because each product resolves its own
        /// links here.
        /// </summary>
        public void SetCrossReferences()
        {
            foreach (var product in GetAllProducts())
            {
                product.SetCrossReferences();
            }
        }

        public PurchaseProduct[] GetAllProducts()
        {
            // Returns a fresh array on every call, so callers cannot change the map through it.
            return m_productsMap.Values.ToArray();
        }
    }
}
