/*
 * Shows a localized popup announcing a reward earned through another app. The popup is built
 * inside the dialog display's container and filled with text and an icon. Closing it or pressing
 * continue runs one handler that hides the dialog, detaches the popup and calls the caller's
 * callback.
 */
using System;
using iGUI;
using IxleNor;

namespace SocialFishing
{
    public class CrossPromotionGUIDirector
    {
        IDialogDisplay m_dialogDisplay;
        public SocialFishing.Common.MessagesGUIContainer m_messagesGUI;

        public CrossPromotionGUIDirector (IDialogDisplay dialogDisplay, SocialFishing.Common.MessagesGUIContainer messagesGUI)
        {
            // The dialog display is required, since every popup is created inside its container
            // and shown through it.
            Debug.Assert (dialogDisplay != null);
            m_dialogDisplay = dialogDisplay;
            m_messagesGUI = messagesGUI;
        }

        public void ShowCrossPromotionReward(string appName, string appIconUrl, int shinersReward, Action dismissed)
        {                        
            var informationScreen = SmartPrefab<iGUISmartPrefab_InformationPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
			// Shared by the dismiss event and the continue button, so both exits clean up the same
			// way and notify the caller.
			Action<IDismissableDialog> dismissInformationScreen = (dialog) => {
                if(m_dialogDisplay != null)
				    m_dialogDisplay.HideDialog(dialog);
				informationScreen.Script.GetRootElement().RemoveFromParent();
			    dismissed();
            };

			informationScreen.Script.SetTitle(Localization.Translate("IDS_CROSS_PROMOTION_SCREEN_TITLE"));
			// The app name is format argument 0 and the reward amount is argument 1.
			informationScreen.Script.SetDescription(string.Format(Localization.Translate("IDS_CROSS_PROMOTION_SCREEN_DESCRIPTION"), appName, shinersReward));
			informationScreen.Script.SetButtonLable(Localization.Translate("IDS_CONTINUE")); 
            informationScreen.Script.SetIconUrl(appIconUrl);

            informationScreen.Script.Dismissed += dismissInformationScreen;
            informationScreen.Script.ContinueButtonClicked += dismissInformationScreen;

            m_dialogDisplay.ShowPopup(informationScreen.Script);
        }        
    }
}
