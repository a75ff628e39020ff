/*
 * Pairs a count with an inventory item resolved by id through the shared inventory manager at
 * construction, so inventory must be loaded before any pack is built.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class ItemsPack
    {
        public ItemsPack(XMLModel.ItemsPack xmlModel)
        {
            XmlModel = xmlModel;

            Count = XmlModel.Count;
            Item = CatalogManager.Shared.InventoryManager.GetItem(XmlModel.ItemLink.id);
        }

        public XMLModel.ItemsPack XmlModel { get; private set; }
        public Int32 Count { get; private set; }
        public BaseInventoryItem Item { get; private set; }

        public override string ToString()
        {
            return Item.Title + "/" + Count;
        }
    }
}
