/*
 * Keeps the catalog's tutorial sections in a list addressed by position rather than by id.
 * TutorialManager wraps every TutorialSection record in its constructor. A later
 * SetCrossReferences pass makes each section resolve its quest links through the shared quests
 * catalog manager, which must exist by then. Until that pass, a section's Quests stays null.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;

    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>Имитация класса Tutorial</summary>
    public class TutorialManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly List<TutorialSection> m_tutorial;

        #endregion

        #region Initializarion


        public TutorialManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // Sections are held in a list, not keyed by id, so they are reached only by index.
            this.m_tutorial = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.TutorialCatalog.TutorialSection, item => new TutorialSection(item)));
        }

        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            foreach (TutorialSection tutorialSection in this.GetAllTutorialSections())
            {
                tutorialSection.SetCrossReferences();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the tutorial section by index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public TutorialSection GetTutorialSection(int index)
        {
            // The assert only guards the upper bound. A negative index passes it and then makes
            // the list indexer throw ArgumentOutOfRangeException, as does an index at or past
            // Count.
            Debug.Assert(this.m_tutorial.Count > index, "Collection of [TutorialSection] must contain requested section index: '" + index + "'");
            return this.m_tutorial[index];
        }

        public TutorialSection[] GetAllTutorialSections()
        {
            return this.m_tutorial.ToArray();
        }
        #endregion
    }

    /// <summary>
    /// Represents API to access <see cref="XMLModel.TutorialSection"/> model
    /// </summary>
    public class TutorialSection
    {
        public TutorialSection(XMLModel.TutorialSection xmlModel)
        {
            this.XmlModel = xmlModel;
        }

        #region Properties

        public XMLModel.TutorialSection XmlModel { get; private set; }

        public Quest[] Quests { get; private set; }
        #endregion


        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // A missing QuestLink array makes Array.ConvertAll throw ArgumentNullException, so
            // each section needs a quest list, even if it is empty.
            this.Quests = Array.ConvertAll(this.XmlModel.Quests.QuestLink, quest => CatalogManager.Shared.QuestsCatalogManager.GetQuest(quest.id));
        }

        #region Override

        public override string ToString()
        {
            // Reading Quests.Length throws if SetCrossReferences has not yet filled Quests.
            return this.XmlModel.Title + "\n\tQuests count: " + this.Quests.Length;
        }

        #endregion
    }
}
