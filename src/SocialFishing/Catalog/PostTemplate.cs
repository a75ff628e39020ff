/*
 * Wraps each share-template XML record in a read-only PostTemplate and lets callers fetch them by
 * XML id. PostTemplatesManager builds its dictionary once, in its constructor, from the catalog's
 * ShareTemplate array, so every lookup hands back the same wrapper instances. The wrapper
 * properties read straight through to the XML model, so they reflect any later change made to it.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>
    /// Represents API to access <see cref="XMLModel.ShareTemplate"/> model
    /// </summary>
    public class PostTemplate
    {
        public PostTemplate(XMLModel.ShareTemplate xmlModel)
        {
            this.XmlModel = xmlModel;
            // Image may be null, but a non-null image path containing a backslash is reported as
            // an invalid url, so catalog paths must use forward slashes.
            Debug.Assert(this.XmlModel.Image == null || !this.XmlModel.Image.Contains("\\"), "Invalid image url");
        }

        public XMLModel.ShareTemplate XmlModel { get; private set; }

        #region Properties

        public string Name
        {
            get
            {
                return this.XmlModel.Name;
            }
        }

        public string Caption
        {
            get
            {
                return this.XmlModel.Caption;
            }
        }

        public string Description
        {
            get
            {
                return this.XmlModel.Description;
            }
        }

        public string Image
        {
            get
            {
                return this.XmlModel.Image;
            }
        }

        public string Link
        {
            get
            {
                return this.XmlModel.Link;
            }
        }
        #endregion


        #region Override

        public override string ToString()
        {
            // Object's ToString supplies the full type name here; Caption and Link are left out of
            // the output.
            return base.ToString() + "/" + this.Name + "/" + this.Description + "/" + this.Image;
        }

        #endregion
    }

    /// <summary>Имитация класса PostTemplates</summary>
    public class PostTemplatesManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, PostTemplate> m_postTemplatesMap;

        #endregion

        #region Initializarion
        public PostTemplatesManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // ToDictionary throws an ArgumentException if two share templates carry the same id,
            // so ids must be unique in the catalog.
            this.m_postTemplatesMap = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.PostTemplatesCatalog.ShareTemplate, item => new PostTemplate(item))).ToDictionary(item => item.XmlModel.id);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the post template by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public PostTemplate GetPostTemplate(string id)
        {
            Debug.Assert(this.m_postTemplatesMap.ContainsKey(id), "Collection of [PostTemplate] must contain requested object with ID: '" + id + "'");
            // Past the assert, an unknown id makes the dictionary indexer throw
            // KeyNotFoundException.
            return this.m_postTemplatesMap[id];
        }

        public PostTemplate[] GetAllPostTemplates()
        {
            // Returns a fresh array on each call, in dictionary enumeration order.
            return this.m_postTemplatesMap.Values.ToArray();
        }
        #endregion
    }
}
