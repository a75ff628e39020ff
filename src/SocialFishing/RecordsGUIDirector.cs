/*
 * Shows record-related alerts to the player. Both no-more-record messages are translated with the
 * owner's name and sent to the MessagesGUIContainer. The new-top-user notice instead builds an
 * information popup through the IDialogDisplay. Reset clears both references.
 */
using System;
using iGUI;
using SocialFishing.Common;
using SocialFishing.UserProfile;

namespace SocialFishing
{
    public class RecordsGUIDirector
    {
        private IDialogDisplay m_dialogDisplay;

        public MessagesGUIContainer m_messagesGUI;

        public RecordsGUIDirector(IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
        {
            IxleNor.Debug.Assert(dialogDisplay != null);
            m_dialogDisplay = dialogDisplay;
            m_messagesGUI = messagesGUI;
            m_dialogDisplay.ToString();
        }

        public void Reset()
        {
            m_dialogDisplay = null;
            m_messagesGUI = null;
        }

        public void ShowNoMoreRecord(string ownerName, UPMyRecord myRecord)
        {
            var msg = Localization.Translate("IDS_ALERT_RECORDS_NO_MORE_RECORD", ownerName);
            m_messagesGUI.ShowAlert(msg);
        }

        public void ShowNoMoreRecordBuildingSold(string ownerName, UPMyRecord myRecord)
        {
            var msg = Localization.Translate("IDS_ALERT_RECORDS_NO_MORE_RECORD_BUILDING_SOLD", ownerName);
            m_messagesGUI.ShowAlert(msg);
        }
            
        private void ShowNewTopUserAlert(string title, string message)
        {
            // With no display, for example after Reset, no popup is built.
            if (m_dialogDisplay != null)
            {
                var screen = SmartPrefab<iGUISmartPrefab_InformationPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
                screen.Script.SetTitle(title);
                screen.Script.SetDescription(message);
                screen.Script.SetButtonLable(Localization.Translate("IDS_OK"));
                screen.Script.SetIcon("PicturesQuestDialogs/quest_teach");
                screen.Script.SetStyle(false, 0);

                // One handler serves both dismissal and the continue button. It hides the dialog
                // through the display only if the director has not been reset since, and it
                // detaches the popup's root element in either case.
                Action<IDismissableDialog> onInfoAlertDistmised = (dialog) =>
                {
                    if (m_dialogDisplay != null)
                    {
                        m_dialogDisplay.HideDialog(dialog);
                    }
                    screen.Script.GetRootElement().RemoveFromParent();
                };
                screen.Script.Dismissed += onInfoAlertDistmised;

                screen.Script.ContinueButtonClicked += onInfoAlertDistmised;
                m_dialogDisplay.ShowPopup(screen.Script);
            }
        }


        public void ShowNewTopUser(UPRecordsProperty recordsProperty)
        {
            // The first entry of Records is taken as the new top user, so the assertion requires
            // at least one entry.
            IxleNor.Debug.Assert(recordsProperty.Records.Objects.Length > 0, "Must have at least 1 record");
            var topUserRecord = recordsProperty.Records.Objects[0];

            var title = Localization.Translate("IDS_ALERT_RECORDS_NEW_TOP_USER_TITLE");
            var message = Localization.Translate("IDS_ALERT_RECORDS_NEW_TOP_USER", topUserRecord.UserName);

            ShowNewTopUserAlert(title, message);
        }



    }
}
