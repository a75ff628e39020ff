/*
 * Wraps request-template XML records so callers can read each message and look templates up by XML
 * id. RequestTemplatesManager converts the catalog's RequestTemplate array once, in its
 * constructor, and keeps the wrappers in a dictionary keyed by id.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>
    /// Represents API to access <see cref="XMLModel.RequestTemplate"/> model
    /// </summary>
    public class RequestTemplate
    {
        public RequestTemplate(XMLModel.RequestTemplate xmlModel)
        {
            this.XmlModel = xmlModel;
        }

        public XMLModel.RequestTemplate XmlModel { get; private set; }

        #region Properties

        public string Message
        {
            get
            {
                return this.XmlModel.Message;
            }
        }
        #endregion

        #region Override

        public override string ToString()
        {
            // base.ToString() yields the full type name, so the output reads as the type name, a
            // slash and the message.
            return base.ToString() + "/" + this.Message;
        }

        #endregion
    }

    /// <summary>Имитация класса RequestTemplates</summary>
    public class RequestTemplatesManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, RequestTemplate> m_requestTemplatesMap;

        #endregion

        #region Initializarion
        public RequestTemplatesManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // Duplicate ids in the catalog make ToDictionary throw ArgumentException while the
            // manager is built.
            this.m_requestTemplatesMap = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.RequestTemplatesCatalog.RequestTemplate, item => new RequestTemplate(item))).ToDictionary(item => item.XmlModel.id);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the request template by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public RequestTemplate GetRequestTemplate(string id)
        {
            Debug.Assert(this.m_requestTemplatesMap.ContainsKey(id), "Collection of [RequestTemplate] must contain requested object with ID: '" + id + "'");
            // An id absent from the map makes the indexer throw KeyNotFoundException once past the
            // assert.
            return this.m_requestTemplatesMap[id];
        }

        public RequestTemplate[] GetAllRequestTemplates()
        {
            // Each call copies the values into a new array, so callers may change it without
            // touching the map.
            return this.m_requestTemplatesMap.Values.ToArray();
        }
        #endregion
    }
}
