/*
 * Connects friend-related game logic to the GUI. It re-raises clicks from the friends panel as its
 * own events and forwards friend-list updates to that panel. It builds friend popups and
 * confirmation dialogs in the dialog display's container, and sends alerts and the throbber to the
 * messages container. Each public method checks the collaborator it needs for null and does
 * nothing, or returns a default, when it is missing, so the director stays usable without a panel
 * or after Reset. A caller hides a dialog by passing the IDialog it receives in its callback to
 * the matching Hide method.
 */
using System;
using SocialFishing.Common;
using iGUI;

namespace SocialFishing
{
	public class FriendsGUIDirector
	{
		/// <summary>
		/// Used only by PrepeareFriendPopupDescription, to report null inputs.
		/// </summary>
		static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(FriendsGUIDirector));

		IDialogDisplay m_dialogDisplay;
		/// <summary>
		/// Null when built with the panel-less constructor or after Reset, which turns every panel
		/// method into a no-op.
		/// </summary>
		SmartPrefab<iGUISmartPrefab_FriendsPanel> m_friendsPanel;
		/// <summary>
		/// Not asserted in either constructor, so it may be null; every alert and throbber method
		/// checks it first.
		/// </summary>
		public MessagesGUIContainer m_messagesGUI;

		/// <summary>
		/// The sender can be handed to ShowFriendPopup, which places the action sheet at the
		/// sender's image rect.
		/// </summary>
		public event Action<iGUISmartPrefab_FriendObject> FriendClicked;
		public event Action<iGUISmartPrefab_FriendObject> PendingFriendClicked;
		public event Action AddFriendClicked;

		/// <summary>
		/// friendsPanel must be non-null, because its Script is dereferenced right away to
		/// subscribe to the panel's three click events.
		/// </summary>
		public FriendsGUIDirector(iGUI.IDialogDisplay dialogDisplay, SmartPrefab<iGUISmartPrefab_FriendsPanel> friendsPanel, MessagesGUIContainer messagesGUI)
		{
			IxleNor.Debug.Assert(dialogDisplay != null);
			IxleNor.Debug.Assert(friendsPanel != null);

			this.m_dialogDisplay = dialogDisplay;
			this.m_friendsPanel = friendsPanel;
			this.m_messagesGUI = messagesGUI;

			// Re-raising these as the director's own events means listeners need no reference to
			// the panel; Reset removes these same subscriptions.
			this.m_friendsPanel.Script.AddFriendClicked += OnAddFriendClicked;
			this.m_friendsPanel.Script.PendingFriendClicked += OnPendingFriendClicked;
			this.m_friendsPanel.Script.FriendClicked += OnFriendClicked;
		}

		/// <summary>
		/// Without a panel no subscriptions are made, so the three click events never fire,
		/// IsFriendObjectPresent returns false and GetPanelSlotsCount returns 1.
		/// </summary>
		public FriendsGUIDirector(iGUI.IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
		{
			IxleNor.Debug.Assert(dialogDisplay != null);

			this.m_dialogDisplay = dialogDisplay;
			this.m_friendsPanel = null;
			this.m_messagesGUI = messagesGUI;
		}

		/// <summary>
		/// Unsubscribes before dropping the panel, then nulls all three collaborators. A second
		/// call skips the unsubscribe and is harmless. Hide methods still detach dialogs
		/// afterwards.
		/// </summary>
		public void Reset()
		{
			if (m_friendsPanel != null)
			{
				this.m_friendsPanel.Script.AddFriendClicked -= OnAddFriendClicked;
				this.m_friendsPanel.Script.PendingFriendClicked -= OnPendingFriendClicked;
				this.m_friendsPanel.Script.FriendClicked -= OnFriendClicked;
			}

			this.m_dialogDisplay = null;
			this.m_friendsPanel = null;
			this.m_messagesGUI = null;
		}

		public bool IsFriendObjectPresent(string friendId)
		{
			if (m_friendsPanel != null)
			{
				return m_friendsPanel.Script.IsFriendObjectPresent(friendId);
			}
			return false;
		}

		/// <summary>
		/// The panel only takes batches, so the single model is wrapped in a one-element array.
		/// </summary>
		public void AddNeighbour(iGUISmartPrefab_FriendsPanel.FriendModel neighbour)
		{
			if (m_friendsPanel != null)
			{
				m_friendsPanel.Script.AddNeighbours(new iGUISmartPrefab_FriendsPanel.FriendModel[] { neighbour }); 
			}
		}

		public void AddRequestedFriends(iGUISmartPrefab_FriendsPanel.FriendModel[] friends)
		{
			if (m_friendsPanel != null)
			{
				m_friendsPanel.Script.AddRequestedFriends(friends);
			}
		}

		public void RemoveFriendObject(string friendId)
		{
			if (m_friendsPanel != null)
			{
				m_friendsPanel.Script.RemoveFriendObject(friendId);
			}
		}

		/// <summary>
		/// Removal is forwarded only when the panel reports the friend present. With no panel the
		/// check returns false and nothing happens.
		/// </summary>
		public void RemoveFriendObjectIfExist(string friendId)
		{
			if (IsFriendObjectPresent(friendId))
			{
				RemoveFriendObject(friendId);
			}
		}

		public void MakeRequestedFriendAsNeighbour(iGUISmartPrefab_FriendsPanel.FriendModel neighbour)
		{
			if (m_friendsPanel != null)
			{
				m_friendsPanel.Script.MakeRequestedFriendAsNeighbour(neighbour); 
			}
		}

		public void SetPanelObjects(iGUISmartPrefab_FriendsPanel.FriendModel[] friends, iGUISmartPrefab_FriendsPanel.FriendModel[] neighbours)
		{
			if (m_friendsPanel != null)
			{
				m_friendsPanel.Script.SetObjects(friends, neighbours); 
			}
		}

		/// <summary>
		/// Without a panel the count falls back to 1, not 0.
		/// </summary>
		public int GetPanelSlotsCount()
		{
			if (m_friendsPanel != null)
			{
				return m_friendsPanel.Script.SlotsCount;
			}

			return 1;
		}

		/// <summary>
		/// Each of the three relays checks for subscribers first, since invoking an event with none
		/// attached throws a NullReferenceException.
		/// </summary>
		private void OnAddFriendClicked()
		{
			if (AddFriendClicked != null)
			{
				AddFriendClicked();
			}
		}

		private void OnPendingFriendClicked(iGUISmartPrefab_FriendObject sender)
		{
			if (PendingFriendClicked != null)
			{
				PendingFriendClicked(sender);
			}
		}

		private void OnFriendClicked(iGUISmartPrefab_FriendObject sender)
		{
			if (FriendClicked != null)
			{
				FriendClicked(sender);
			}
		}

        /// <summary>
        /// Creates a new friend popup in the display's container. The accept callback goes to the
        /// continue button and the dismissed callback to Dismissed. If the display is null, for
        /// example after Reset, nothing is shown and neither callback ever fires.
        /// </summary>
        public void ShowFriendRequest(string name, string avatarUrl, Action<IDialog> accptedCallback, Action<IDialog> dismissedCallback)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_FriendPopup> screen = SmartPrefab<iGUISmartPrefab_FriendPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
                screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_REQUEST_SCREEN_TITLE"));
                screen.Script.SetDescription(PrepeareFriendPopupDescription(Localization.Translate("IDS_FRIEND_REQUEST_SCREEN_DESCRIPTION"), name));
				screen.Script.SetIcon(avatarUrl);
				screen.Script.SetButtonLable(Localization.Translate("IDS_ACCEPT"));
				screen.Script.HideShinersPrize();
                screen.Script.Dismissed += dismissedCallback;
                screen.Script.ContinueButtonClicked += accptedCallback;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideFriendRequest(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		/// <summary>
		/// The same callback is attached to both Dismissed and the OK button, so the caller cannot
		/// tell which one closed the popup.
		/// </summary>
		public void ShowFriendsLimit(string name, string avatarUrl, Action<IDialog> dismissedCallback)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_FriendPopup> screen = SmartPrefab<iGUISmartPrefab_FriendPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_LIMIT_SCREEN_TITLE"));
				screen.Script.SetDescription(PrepeareFriendPopupDescription(Localization.Translate("IDS_FRIEND_LIMIT_SCREEN_DESCRIPTION"), name));
				screen.Script.SetIcon(avatarUrl);
				screen.Script.SetButtonLable(Localization.Translate("IDS_OK"));
				screen.Script.HideShinersPrize();
				screen.Script.Dismissed += dismissedCallback;
				screen.Script.ContinueButtonClicked += dismissedCallback;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideFriendsLimit(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		/// <summary>
		/// Button, prize and text are chosen by case. If accepted is false, the popup shows
		/// Continue, hides the prize and uses the negative text, whatever shinersPrize is. If
		/// accepted with shinersPrize 50, it shows OK, shows a prize of 50 and uses the with-reward
		/// text. If accepted with 0 or less, it shows OK, hides the prize and uses the
		/// without-reward text.
		/// </summary>
		public void ShowNewFriend(string name, string avatarUrl, bool accepted, int shinersPrize, Action<IDialog> dismissedCallback)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_FriendPopup> screen = SmartPrefab<iGUISmartPrefab_FriendPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_RESPONSE_SCREEN_TITLE"));
                String description = "";
                if (!accepted)
                {
                    screen.Script.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
                    screen.Script.HideShinersPrize();
                    description = Localization.Translate("IDS_FRIEND_NEGATIVE_RESPONSE_SCREEN_DESCRIPTION");
                }
                else
                {
                    screen.Script.SetButtonLable(Localization.Translate("IDS_OK"));
                    if (shinersPrize > 0)
                    {
                        screen.Script.ShowShinersPrize(shinersPrize);
                        description = Localization.Translate("IDS_FRIEND_NEW_WITH_REWARD_SCREEN_DESCRIPTION");
                    }
                    else
                    {
                        screen.Script.HideShinersPrize();
                        description = Localization.Translate("IDS_FRIEND_NEW_WITHOUT_REWARD_SCREEN_DESCRIPTION");
                    }
                }
                // The description is set only after the branch because its text depends on it; the
                // shortened name is put into whichever text was chosen.
                screen.Script.SetDescription(PrepeareFriendPopupDescription(description, name));
				screen.Script.SetIcon(avatarUrl);
				screen.Script.Dismissed += dismissedCallback;
				screen.Script.ContinueButtonClicked += dismissedCallback;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideNewFriend(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		public void ShowRepeatFriendRequest(string avatarUrl, Action<IDialog> repeatCallback, Action<IDialog> dismissedCallback)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_FriendPopup> screen = SmartPrefab<iGUISmartPrefab_FriendPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_REPEAT_REQUEST_SCREEN_TITLE"));
				// There is no name here, so the translated text is used as is, without formatting.
				screen.Script.SetDescription(Localization.Translate("IDS_FRIEND_REPEAT_REQUEST_SCREEN_DESCRIPTION"));
				screen.Script.SetIcon(avatarUrl);
				screen.Script.SetButtonLable(Localization.Translate("IDS_FRIEND_REPEAT_BUTTON"));
				screen.Script.HideShinersPrize();
				screen.Script.Dismissed += dismissedCallback;
				screen.Script.ContinueButtonClicked += repeatCallback;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideRepeatFriendRequest(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		/// <summary>
		/// The action sheet comes from PopupBase.Create rather than the dialog display, so it
		/// appears even after Reset and is closed with HideFriendPopup. Visit is enabled per
		/// canVisit. The gift button is added only when its callback is given, between Visit and
		/// Remove. Each lambda captures friendPopup so the callback receives the sheet it must
		/// dismiss.
		/// </summary>
		public void ShowFriendPopup(iGUISmartPrefab_FriendObject sender, bool canVisit, bool canRemove, Action<PopupBase> onVisitClickCallback, Action<PopupBase> onRemoveClickCallback, Action<PopupBase> onGiftClickCallback = null)
		{
			var friendPopup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			friendPopup.Script.AddButton(Localization.Translate("IDS_BUTTON_VISIT"), canVisit, () =>
			{
				onVisitClickCallback(friendPopup.Script);
			});
			if (onGiftClickCallback != null)
				friendPopup.Script.AddButton(Localization.Translate("IDS_BUTTON_SEND_GIFT"), true, () => onGiftClickCallback(friendPopup.Script));
			friendPopup.Script.AddRedButton(Localization.Translate("IDS_BUTTON_REMOVE"), canRemove, () =>
			{
				onRemoveClickCallback(friendPopup.Script);
			});
			// Sizing happens after every button is added, then the sheet is positioned at the
			// clicked friend's image.
			friendPopup.Script.AutoSize();
			friendPopup.Script.SetPosition(sender.GetImageRect());
		}

		/// <summary>
		/// Unlike ShowFriendPopup, both buttons here are always enabled.
		/// </summary>
		public void ShowPendingFriendPopup(iGUISmartPrefab_FriendObject sender, Action<PopupBase> onResendClickCallback, Action<PopupBase> onRemoveClickCallback)
		{
			var friendPopup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			friendPopup.Script.AddButton(Localization.Translate("IDS_BUTTON_RESEND"), true, () =>
			{
				onResendClickCallback(friendPopup.Script);
			});
			friendPopup.Script.AddRedButton(Localization.Translate("IDS_BUTTON_REMOVE"), true, () =>
			{
				onRemoveClickCallback(friendPopup.Script);
			});
			friendPopup.Script.AutoSize();
			friendPopup.Script.SetPosition(sender.GetImageRect());
		}

		/// <summary>
		/// Expects the PopupBase passed to a button callback of ShowFriendPopup or
		/// ShowPendingFriendPopup.
		/// </summary>
		public void HideFriendPopup(PopupBase popup)
		{
			IxleNor.Debug.Assert(popup != null);

			popup.Dismiss();
		}

		/// <summary>
		/// The texture comes before the name here, the reverse of AskToRemoveFriend. A null or
		/// empty name selects the generic text. Otherwise the name goes into the text in full
		/// through String.Format, without the 20-character cut.
		/// </summary>
		public void AskToRemovePendingFriend(UnityEngine.Texture2D avatarTexture, string friendName, Action<IDialog> yesAction, Action<IDialog> noAction)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_ConfirmationPopup> screen = SmartPrefab<iGUISmartPrefab_ConfirmationPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());

				string description;
				if (friendName != null && !friendName.Equals(string.Empty))
				{
					description = String.Format(Localization.Translate("IDS_FRIEND_PENDING_REQUEST_CANCEL_SCREEN_DESCRIPTION_WITH_FRIEND_NAME"), friendName);
				}
				else
				{
					description = Localization.Translate("IDS_FRIEND_PENDING_REQUEST_CANCEL_SCREEN_DESCRIPTION");
				}

				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_PENDING_REQUEST_CANCEL_SCREEN_TITLE"));
				screen.Script.SetDescription(description);
				screen.Script.SetIcon(avatarTexture);
				// Confirming raises ActionClicked, which runs yesAction; closing any other way
				// runs noAction.
				screen.Script.Dismissed += noAction;
				screen.Script.ActionClicked += yesAction;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideRemovePendingFriendDialog(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		public void AskToRemoveFriend(string friendName, UnityEngine.Texture2D avatarTexture, Action<IDialog> yesAction, Action<IDialog> noAction)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_ConfirmationPopup> screen = SmartPrefab<iGUISmartPrefab_ConfirmationPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_REMOVE_SCREEN_TITLE"));
				// Unlike the pending-friend case, the name is always put into the text here and is
				// cut to 20 characters.
				screen.Script.SetDescription(PrepeareFriendPopupDescription(Localization.Translate("IDS_FRIEND_REMOVE_SCREEN_DESCRIPTION"), friendName));
				screen.Script.SetIcon(avatarTexture);
				screen.Script.Dismissed += noAction;
				screen.Script.ActionClicked += yesAction;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideRemoveFriendDialog(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

        public void ShowFriendRemoveUs(string friendName, string avatarUrl, Action<IDialog> dismissedCallback)
		{
			if (this.m_dialogDisplay != null)
			{
				SmartPrefab<iGUISmartPrefab_FriendPopup> screen = SmartPrefab<iGUISmartPrefab_FriendPopup>.Create(this.m_dialogDisplay.GetContainerToDisplay());
				screen.Script.SetTitle(Localization.Translate("IDS_FRIEND_REMOVE_US_SCREEN_TITLE"));
				screen.Script.SetDescription(PrepeareFriendPopupDescription(Localization.Translate("IDS_FRIEND_REMOVE_US_SCREEN_DESCRIPTION"), friendName));
				screen.Script.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
				screen.Script.HideShinersPrize();
				screen.Script.SetIcon(avatarUrl);
				screen.Script.Dismissed += dismissedCallback;
				screen.Script.ContinueButtonClicked += dismissedCallback;
				this.m_dialogDisplay.ShowPopup(screen.Script);
			}
		}

		public void HideFriendRemoveUsDialog(IDialog screen)
		{
			HideNotCachedIDialog(screen);
		}

		/// <summary>
		/// Shared by every Hide method for the popups created above. Each of those popups is made
		/// new per call, so after hiding through the display, when there is one, its root element
		/// is always detached from its parent. screen must be non-null because its root element is
		/// dereferenced.
		/// </summary>
		void HideNotCachedIDialog(IDialog screen)
		{
			IxleNor.Debug.Assert(screen != null);

			if (this.m_dialogDisplay != null)
			{
				this.m_dialogDisplay.HideDialog(screen);
			}
			screen.GetRootElement().RemoveFromParent();
			screen = null;
		}

		/// <summary>
		/// This method and the alert methods below forward to the messages container and silently
		/// do nothing when it is null.
		/// </summary>
		public void ShowFriendRequestAcceptingFail()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowAlert(Localization.Translate("IDS_FRIEND_REQUEST_ACCEPT_FAIL"));
			}
		}

		public void ShowFriendProfileUnsupportedVersionFail()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowUnsupportedFriendProfileVersionAlert();
			}
		}

		public void ShowLostConnection()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowAlert(Localization.Translate("IDS_LOST_CONNECTION_ON_FISHING"));
			}
		}

		public void ShowFriendProfileUnsupportedVersionFailToVisit()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowUnsupportedFriendProfileVersionForVisitAlert();
			}
		}

		public void ShowInvalidFriend()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowAlert(Localization.Translate("IDS_FRIEND_PROFILE_INVALID"));
			}
		}

		public void ShowNotFBAlert()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowFacebookRequiredDialog();
			}
		}

		public void ShowCanNotVisitAlert()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowAlert(Localization.Translate("IDS_FRIEND_VISIT_FAIL"));
			}
		}

		/// <summary>
		/// Shows and hides are forwarded one for one; no nesting count is kept here.
		/// </summary>
		public void ShowThrobber()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.ShowThrobber();
			}
		}

		public void HideThrobber()
		{
			if (m_messagesGUI != null)
			{
				m_messagesGUI.HideThrobber();
			}
		}

		/// <summary>
		/// Returns an empty string and logs an error when either input is null. Otherwise it keeps
		/// at most the first 20 characters of the argument and formats it into the string: a
		/// 25-character name keeps its first 20, while "Ann" stays "Ann". The format string should
		/// use only {0}, since String.Format throws a FormatException for an index beyond the
		/// single argument.
		/// </summary>
		string PrepeareFriendPopupDescription(String formatString, String argumentString)
		{
			if (formatString == null)
			{
				LOG.Error("PrepeareFriendPopupDescription: formatString is null");
				return string.Empty;
			}

			if (argumentString == null)
			{
				LOG.Error("PrepeareFriendPopupDescription: argumentString is null");
				return string.Empty;
			}

			String shorArg = argumentString.Substring(0, Math.Min(argumentString.Length, 20));
			if (shorArg == null)
			{
				LOG.Error("PrepeareFriendPopupDescription: shorArg is null");
				return string.Empty;
			}

			String result = String.Format(formatString, shorArg);
			if (result == null)
			{
				LOG.Error("PrepeareFriendPopupDescription: result is null");
				return string.Empty;
			}

			return result;
		}
	}
}
