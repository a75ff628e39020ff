/*
 * Holds two popups, a tutorial section list and an info panel, each behind a cached window
 * controller on the given dialog display. It passes their clicks on as its own events, so tutorial
 * logic can react without touching the dialogs. The constructor wires every handler once. ShowInfo
 * hides the section list before opening the panel, while ChangeInfo only refills the panel's
 * title, description and icon. Dismissing the panel raises CloseInfoScreenClicked and its button
 * raises ContinueInfoScreenClicked.
 */
using System;
using iGUI;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing
{
	public class TutorialGUIDirector
	{
		private IDialogDisplay                                              m_dialogDisplay = null;
		private CachedWindowController<iGUISmartPrefab_InformationPopup>    infoScreen;
		private CachedWindowController<iGUISmartPrefab_TutorialPopup>       tutorialScreen;

		public event Action<Int32> SectionClicked;
		public event Action CloseInfoScreenClicked;
		public event Action ContinueInfoScreenClicked;
		
		public TutorialGUIDirector(IDialogDisplay dialogDisplay)
		{
			// A null display would make every later Show, Hide and dialog call fail.
			IxleNor.Debug.Assert(dialogDisplay != null);
			m_dialogDisplay = dialogDisplay;
			Init();
		}

		private void Init()
		{
			tutorialScreen = new CachedWindowController<iGUISmartPrefab_TutorialPopup>(m_dialogDisplay);
			// Each forwarder checks for subscribers, so clicks are dropped until a listener
			// attaches.
			tutorialScreen.Dialog.TutorialSectionClicked += (index) =>  {if (SectionClicked != null) SectionClicked(index);};

			infoScreen = new CachedWindowController<iGUISmartPrefab_InformationPopup>(m_dialogDisplay);
			// The panel's single button is labelled as continue, because its click advances to the
			// next page.
			infoScreen.Dialog.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
			infoScreen.Dialog.Dismissed += (dialog) =>          {if (CloseInfoScreenClicked != null) CloseInfoScreenClicked();};
			infoScreen.Dialog.ContinueButtonClicked += (dialog) =>    
            {
                if (ContinueInfoScreenClicked != null)
               	    ContinueInfoScreenClicked();
            };
		}

		public void ShowInfo(String title, String description, Asset infoAsset)
		{
			tutorialScreen.Hide();
			infoScreen.Show();
			ChangeInfo(title, description, infoAsset);
		}

		public void ChangeInfo(String title, String description, Asset infoAsset)
		{
			infoScreen.Dialog.SetTitle(title);
			infoScreen.Dialog.SetDescription(description);
			infoScreen.Dialog.SetIcon(infoAsset);
		}

		public void HideInfo()
		{
			infoScreen.Hide();
		}

		public void ShowTutorial()
		{
			tutorialScreen.Show();
		}
	}
}
