/*
 * Wraps an XML loot entry as a countable item of pack size one, without deriving from
 * BaseInventoryItem.
 */
using System;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class Loot : ICountableInventoryItem
    {
        public Loot(SocialFishing.Catalog.XMLModel.Loot xmlModel)
        {
            XmlModel = xmlModel;

            // A null path passes; any backslash in it fails the assertion, and Image itself must
            // be non-null.
            Debug.Assert(XmlModel.Image.Path == null || !XmlModel.Image.Path.Contains("\\"), "Invalid image url");
        }

        public XMLModel.Loot XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + XmlModel.Title;
        }

        public int PackSize
        {
            get { return 1; }
        }
    }
}
