using System;
using SocialFishing;
using SocialFishing.Common;

namespace iGUI
{
	/// <summary>
	/// The login scene's screens: the login popup on the authorization screen, its alerts and the
	/// throbber. While the throbber is shown the login popup takes no clicks.
	/// </summary>
	public class AuthorizationGUIContainer
	{
		private readonly iGUIContainer m_authScreen;
		private readonly MessagesGUIContainer m_messages;

		private SmartPrefab<iGUISmartPrefab_LoginPopup> m_loginPopup;

		/// <summary>
		/// Everything is made on authScreen, which lies in root.
		/// </summary>
		public AuthorizationGUIContainer(iGUIRoot root, iGUIContainer authScreen, MessagesGUIContainer messages)
		{
			m_authScreen = authScreen;
			m_messages = messages;
		}

		/// <summary>
		/// Shows the login popup (made on first use) with these handlers in place of earlier ones.
		/// </summary>
		public void SwitchToLoginScreen(Action facebookLoginClicked, Action guestLoginClicked)
		{
			if (m_loginPopup == null)
				m_loginPopup = SmartPrefab<iGUISmartPrefab_LoginPopup>.Create(m_authScreen);

			m_authScreen.setEnabled(true);
			m_loginPopup.GuiElement.setEnabled(true);
			m_loginPopup.Script.SetButtonHandlers(facebookLoginClicked, guestLoginClicked);
		}

		/// <summary>
		/// A friendship action needs a social sign-in: retry it or cancel.
		/// </summary>
		public void ShowNeedFBLoginForFriendshipAlert(Action repeat, Action cancel)
		{
			string[] buttons = new string[] { Localization.Translate("IDS_RETRY"), Localization.Translate("IDS_CANCEL") };
			m_messages.ShowAlert(Localization.Translate("IDS_NEED_FB_LOGIN_FOR_FRIENDSHIP"), buttons, index =>
			{
				Action action = index == 0 ? repeat : cancel;
				if (action != null)
					action();
			});
		}

		public void ShowThrobber()
		{
			m_messages.ShowThrobber();
			SetLoginPassive(true);
		}

		public void HideThrobber()
		{
			m_messages.HideThrobber();
			SetLoginPassive(false);
		}

		private void SetLoginPassive(bool passive)
		{
			if (m_loginPopup != null)
				m_loginPopup.GuiElement.passive = passive;
		}
	}
}
