/*
 * Creates, shows, hides and toggles the lottery prize popup through a dialog display, and shows
 * the Facebook-required message. Callers keep the IDialog that their dismissed or share callbacks
 * receive, and pass it back here to hide, disable or enable the popup.
 */
using System;
using UnityEngine;
using SocialFishing.Catalog;
using System.Diagnostics;

using iGUI;

using SocialFishing.UserProfile.JSONModel;
using IxleNor;
using SocialFishing.Common;
using SocialFishing.Quests;
using Debug = IxleNor.Debug;

namespace SocialFishing
{
	public class LotteryGUIDirector
	{
		private IDialogDisplay m_dialogDisplay;
		public MessagesGUIContainer m_messagesGUI;

		public LotteryGUIDirector (IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
		{
			Debug.Assert (dialogDisplay != null);
			m_dialogDisplay = dialogDisplay;
			m_messagesGUI = messagesGUI;
		}

		public void ShowLotteryPrize (int daysNumber, bool isLastDay, Reward reward, Action<IDialog> dismissed, Action<IDialog> prizeShared)
		{
			var prize = SmartPrefab<iGUISmartPrefab_LotteryPopup>.Create (m_dialogDisplay.GetContainerToDisplay ());

			prize.Script.SetDaysNumber (daysNumber);
			prize.Script.SetPrize (reward);
			prize.Script.SetIsLastDay (isLastDay);
			// The lambdas pass the popup's sender on to the caller's callbacks, so the caller gets
			// the dialog it later hands to HideLotteryPrize.
			prize.Script.Dismissed += (sender) => {
				dismissed (sender);
			};
			prize.Script.ShareButtonClicked += (sender) => {
				prizeShared (sender);
			};
			m_dialogDisplay.ShowPopup (prize.Script);
		}

		public void HideLotteryPrize (IDialog prizeScreen)
		{
			Debug.Assert (prizeScreen != null);
			m_dialogDisplay.HideDialog (prizeScreen);
			// The root element is detached as well as hidden. Each ShowLotteryPrize call builds a
			// new popup instance.
			prizeScreen.GetRootElement ().RemoveFromParent ();
			prizeScreen = null;
		}

		public void DisableLotteryPrize (IDialog prizeScreen)
		{
			Debug.Assert (prizeScreen != null);
			// Marks the root element passive while it stays displayed; EnableLotteryPrize clears
			// the flag again.
			prizeScreen.GetRootElement ().passive = true;
		}

		public void EnableLotteryPrize (IDialog prizeScreen)
		{
			Debug.Assert (prizeScreen != null);
			prizeScreen.GetRootElement ().passive = false;
		}

		public void ShowNotFBAlert ()
		{
			m_messagesGUI.ShowFacebookRequiredDialog ();
		}
	}
}
