/*
 * Runs the tutorial flow on top of a GUI director. Clicking a section stores its index and shows
 * its first quest. Each continue advances a sub-index and shows the next quest, and after the last
 * quest it hides the panel and returns to the section list. SetGUIDirector must be called once
 * before any other call, because it subscribes the handlers and sets the director these methods
 * use.
 */
using System;
using System.Diagnostics;
using iGUI;
using log4net;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.Common;

public class TutorialLogicHelper
{
	private static ILog LOG = LogManager.GetLogger(typeof(TutorialLogicHelper));

	private String                  m_id = null;
	private TutorialGUIDirector     m_guiDirector = null;
    /// <summary>
    /// Both indices stay at -1 until a section is clicked. The sub-index then counts the quests
    /// already shown in that section.
    /// </summary>
    private Int32                   m_tutorialSectionIndex = -1;
    private Int32                   m_tutorialSubSectionIndex = -1;

	public TutorialLogicHelper(String id)
	{
		m_id = id;
		LOG.Debug("TutorialLogicHelper started: " + m_id);
	}

    public void SetGUIDirector(TutorialGUIDirector guiDirector)
    {
        // Asserts that a director was given and that none was set before, since a second call
        // would subscribe the handlers twice.
        IxleNor.Debug.Assert(guiDirector != null && m_guiDirector == null);
        m_guiDirector = guiDirector;
		m_guiDirector.SectionClicked += OnSectionClicked;
		m_guiDirector.CloseInfoScreenClicked += OnCloseInfoClicked;
		m_guiDirector.ContinueInfoScreenClicked += OnContinueInfoScreenClicked;
    }

    public void Reset(){}

	public void OnTutorialClicked()
	{
		m_guiDirector.ShowTutorial();
	}

	private void OnSectionClicked(Int32 index)
	{
        m_tutorialSectionIndex = index;
        m_tutorialSubSectionIndex = 0;
		LOG.Debug("OnSectionClicked: " + index);
        TutorialSection section = CatalogManager.Shared.TutorialManager.GetTutorialSection(index);
        // A section with no quests throws here.
        Quest quest = section.Quests[0];
        m_guiDirector.ShowInfo(quest.XmlModel.Name, quest.XmlModel.Description, quest.XmlModel.Picture);
	}

	private void OnCloseInfoClicked()
	{
		m_guiDirector.ShowTutorial();
	}

	private void OnContinueInfoScreenClicked()
	{
        // Uses the stored index, so this handler works only after a section has been clicked.
        TutorialSection section  = CatalogManager.Shared.TutorialManager.GetTutorialSection(m_tutorialSectionIndex);

        // The index is incremented before the compare. With 3 quests, quest 0 is showing; continue
        // shows 1, then 2, and the third continue reaches 3, equal to the length, and returns to
        // the list.
        if (++m_tutorialSubSectionIndex == section.Quests.Length)
        {
            m_guiDirector.HideInfo();
            m_guiDirector.ShowTutorial();
            return;
        }

        Quest quest = section.Quests[m_tutorialSubSectionIndex];
        m_guiDirector.ChangeInfo(quest.XmlModel.Name, quest.XmlModel.Description, quest.XmlModel.Picture);
	}
}
