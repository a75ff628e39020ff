using iGUI;

using IxleNor;
using SocialFishing.Common;
using SocialFishing.UserProfile;


namespace SocialFishing
{
    /// <summary>
    /// Shows the release notes popup for one update event.
    /// </summary>
    public class WhatsNewGUIDirector
    {
        IDialogDisplay m_dialogDisplay;
        
		public MessagesGUIContainer m_messagesGUI;


        /// <summary>
        /// Creates a new instance of WhatsNewGUIDirector
        /// </summary>
        /// <param name='dialogDisplay'>
        /// Display to show new recipes are unlocked
        /// </param>
		/// <param name='messagesGUI'>
		/// Display to inform user about social aspects failures
		/// </param>
        public WhatsNewGUIDirector(IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
        {
            // The dialog display is required, but the messages container may be null.
            Debug.Assert(dialogDisplay != null);
            
            m_dialogDisplay = dialogDisplay;
			m_messagesGUI = messagesGUI;
        }
        
        public void ShowWhatsNew(UPWhatsNewEvent whatsNewEvent)
        {
            // Show is called before the title and text are set, so the dialog already exists when
            // they are filled in.
            WindowController<iGUISmartPrefab_WhatsNewPopup> whatsNewPopupController = new WindowController<iGUISmartPrefab_WhatsNewPopup>(m_dialogDisplay);
            whatsNewPopupController.Show();
            whatsNewPopupController.Dialog.SetTitle(Localization.Translate("IDS_WHATS_NEW_SCREEN_TITLE"));
            whatsNewPopupController.Dialog.SetDescription(whatsNewEvent.NewChanges);
        }
    }
}
