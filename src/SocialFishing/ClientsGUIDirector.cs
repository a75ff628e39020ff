/*
 * Forwards client-panel updates to the panel's smart-prefab script and shows a reward popup when a
 * client is served. The constructor stores the dialog display and panel, then Init builds a cached
 * popup controller on that dialog display. SetClientProgress turns a percentage into one of five
 * fixed progress steps before passing it on. ShowServedClientScreen fills the popup and attaches
 * one-shot handlers that detach themselves before calling the caller's callback.
 */
using System;
using iGUI;
using SocialFishing.Catalog;
using IxleNor;
using SocialFishing;

namespace SocialFishing
{
	public class ClientsGUIDirector
	{
		private IDialogDisplay m_dialogDisplay;
		private SmartPrefab<iGUISmartPrefab_ClientsPanel> m_clientsPanel;

		private CachedWindowController<iGUISmartPrefab_QuestCompletePopup> prizeScreen;

		public ClientsGUIDirector(IDialogDisplay dialogDisplay, SmartPrefab<iGUISmartPrefab_ClientsPanel> clientsPanel)
		{
			Debug.Assert(dialogDisplay != null);
			Debug.Assert(clientsPanel != null);

			this.m_dialogDisplay = dialogDisplay;
			this.m_clientsPanel = clientsPanel;
			// Init must run after m_dialogDisplay is assigned, because the popup controller is
			// built from it.
			this.Init();
		}

		private void Init()
		{
			prizeScreen = new CachedWindowController<iGUISmartPrefab_QuestCompletePopup>(m_dialogDisplay);
		}


		public void SetClientsCount(int count)
		{
			m_clientsPanel.Script.SetClientsCount(count);
		}

		public void SetNewClient(ClientType clientType, System.Action<ClientType, object> clickCallback)
		{
			m_clientsPanel.Script.SetNewClient(clientType, clickCallback);
		}

		public void ServeClient(object clientObject)
		{
			m_clientsPanel.Script.ServeClient(clientObject);
		}

		public void SetClientProgress(int percent)
		{
			Debug.Assert(percent >= 0 && percent <= 100);

			iGUISmartPrefab_ClientObject.ClientProgressValues clientProgressValue;
			// Buckets are lower-inclusive: for example, 24 gives PR_0, 60 gives PR_50 and 99 gives
			// PR_75, and only 100 or more reaches PR_100. By these branches alone, a negative
			// value would land in PR_0.
			if (percent < 25)
			{
				clientProgressValue = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_0;
			}
			else if (percent < 50)
			{
				clientProgressValue = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_25;
			}
			else if (percent < 75)
			{
				clientProgressValue = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_50;
			}
			else if (percent < 100)
			{
				clientProgressValue = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_75;
			}
			else
			{
				clientProgressValue = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_100;
			}

			m_clientsPanel.Script.SetClientProgress(clientProgressValue);
		}

		public void ShowServedClientScreen(string clientTitle, Reward reward, System.Action dismissedCallback)
		{
			prizeScreen.Show();
			prizeScreen.Dialog.SetStyle(Localization.Translate("IDS_SERVER_CLIENT_SCREEN_TITLE"),
				Localization.Translate("IDS_CONTINUE"), false);
			prizeScreen.Dialog.SetQuestInfo(
				string.Format(Localization.Translate("IDS_SERVER_CLIENT_SCREEN_DESCRIPTION"), clientTitle), reward);

			// Both handlers are declared as null first so that clearCallbacks can refer to them
			// before they are assigned below.
			Action<IDismissableDialog> dismissed = null;
			Action<IDismissableDialog> shareButtonClicked = null;

			Action clearCallbacks = () =>
			{
				prizeScreen.Dialog.Dismissed -= dismissed;
				prizeScreen.Dialog.ShareButtonClicked -= shareButtonClicked;
			};

			dismissed = (obj) =>
			{
				clearCallbacks();
				dismissedCallback();
			};

			// Either path removes both handlers, so neither fires again on a later Show. Only the
			// share path hides the popup itself before calling dismissedCallback.
			shareButtonClicked = (obj) =>
			{
				clearCallbacks();
				prizeScreen.Hide();
				dismissedCallback();
			};

			prizeScreen.Dialog.Dismissed += dismissed;
			prizeScreen.Dialog.ShareButtonClicked += shareButtonClicked;
		}
	}
}
