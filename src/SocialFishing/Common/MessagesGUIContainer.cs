using System;
using iGUI;
using log4net;

namespace SocialFishing.Common
{
	/// <summary>
	/// Alerts, yes/no questions and the throbber over a dialog display. Alerts are warning popups
	/// shown over everything; an alert closes on any of its buttons before the button's action
	/// runs.
	/// </summary>
	public class MessagesGUIContainer
	{
		private static ILog LOG = LogManager.GetLogger(typeof(MessagesGUIContainer));

		private readonly IDialogDisplay m_dialogDisplay;

		public MessagesGUIContainer(IDialogDisplay dialogDisplay)
		{
			m_dialogDisplay = dialogDisplay;
		}

		#region Alerts

		public void ShowAlert(string message)
		{
			ShowAlert(message, (Action)null);
		}

		/// <summary>
		/// One OK button; closed is run after the alert closes.
		/// </summary>
		public void ShowAlert(string message, Action closed)
		{
			ShowAlert(message, new string[] { Localization.Translate("IDS_OK") }, index =>
			{
				if (closed != null)
					closed();
			});
		}

		/// <summary>
		/// One button per text; buttonClicked gets the index of the button pressed.
		/// </summary>
		public void ShowAlert(string message, string[] buttonTexts, Action<int> buttonClicked)
		{
			LOG.Info("Alert: " + message);
			SmartPrefab<iGUISmartPrefab_WarningPopup> alert = SmartPrefab<iGUISmartPrefab_WarningPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
			alert.Script.SetTextMessage(message);
			alert.Script.SetButtonsCount(buttonTexts.Length);
			for (int i = 0; i < buttonTexts.Length; i++)
				alert.Script.SetButton(i, buttonTexts[i]);

			bool closed = false;
			alert.Script.ButtonClicked += (sender, index) =>
			{
				if (closed)
					return;
				closed = true;
				m_dialogDisplay.HideDialog(alert.Script);
				alert.GuiElement.RemoveFromParent();
				if (buttonClicked != null)
					buttonClicked(index);
			};
			m_dialogDisplay.ShowAlert(alert.Script);
		}

		/// <summary>
		/// A confirmation popup: its action button answers yes, its cancel button and cross no.
		/// </summary>
		public void ShowYesNoAlert(string message, Action yes, Action no)
		{
			LOG.Info("Question: " + message);
			SmartPrefab<iGUISmartPrefab_ConfirmationPopup> question = SmartPrefab<iGUISmartPrefab_ConfirmationPopup>.Create(m_dialogDisplay.GetContainerToDisplay());
			question.Script.SetDescription(message);
			question.Script.SetIcon((UnityEngine.Texture2D)null);
			question.Script.SetActionButtonLable(Localization.Translate("IDS_YES"));
			question.Script.SetCancelButtonLable(Localization.Translate("IDS_NO"));

			bool closed = false;
			Action<Action> close = answer =>
			{
				if (closed)
					return;
				closed = true;
				m_dialogDisplay.HideDialog(question.Script);
				question.GuiElement.RemoveFromParent();
				if (answer != null)
					answer();
			};
			question.Script.ActionClicked += dialog => close(yes);
			question.Script.Dismissed += dialog => close(no);
			m_dialogDisplay.ShowAlert(question.Script);
		}

		public void ShowFacebookRequiredDialog()
		{
			ShowAlert(Localization.Translate("IDS_FACEBOOK_REQUIRED"));
		}

		public void ShowUnsupportedFriendProfileVersionAlert()
		{
			ShowAlert(Localization.Translate("IDS_UNSUPPORTED_FRIEND_PROFILE_VERSION"));
		}

		public void ShowUnsupportedFriendProfileVersionForVisitAlert()
		{
			ShowAlert(Localization.Translate("IDS_UNSUPPORTED_FRIEND_PROFILE_VERSION_FOR_VISIT"));
		}

		/// <summary>
		/// The connection is lost: play on offline, or quit.
		/// </summary>
		public void ShowLostConnectionScreenPlayOffline(Action playOffline, Action quit)
		{
			string[] buttons = new string[] { Localization.Translate("IDS_CONTINUE"), Localization.Translate("IDS_QUIT") };
			ShowAlert(Localization.Translate("IDS_LOST_CONNECTION_PLAY_OFFLINE"), buttons, index =>
			{
				Action action = index == 0 ? playOffline : quit;
				if (action != null)
					action();
			});
		}

		/// <summary>
		/// The connection stayed lost too long and the session ends; logout runs on OK.
		/// </summary>
		public void ShowEmergencyLogoutScreen(Action logout)
		{
			ShowAlert(Localization.Translate("IDS_EMERGENCY_LOGOUT"), logout);
		}

		public void ShowFBSharingFailedAlert(Action closed)
		{
			ShowAlert(Localization.Translate("IDS_FB_SHARING_FAILED"), closed);
		}

		public void ShowFBSharingFailedAlertCertProblem(Action closed)
		{
			ShowAlert(Localization.Translate("IDS_FB_SHARING_FAILED_CERT_PROBLEM"), closed);
		}

		#endregion

		#region Throbber

		/// <summary>
		/// The loading indicator, with no text.
		/// </summary>
		public void ShowThrobber()
		{
			iGUILoadingHelper.showLoading(iGUILoading.Animated, 0.1f);
			iGUILoadingHelper.indicator.label.text = string.Empty;
		}

		public void HideThrobber()
		{
			iGUILoadingHelper.hideLoading();
		}

		/// <summary>
		/// The indicator is one for the whole screen, so this is true whoever showed it.
		/// </summary>
		public bool IsThrobberShown()
		{
			return iGUILoadingHelper.indicator.enabled;
		}

		#endregion
	}
}
