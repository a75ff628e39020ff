/*
 * Drives the quest popups and an optional quests panel on one shared dialog display. The
 * constructor taking a panel hides it until the first quest is added. The other constructor leaves
 * it null, so every panel method returns without doing anything. Init builds four cached popup
 * controllers. The prize popup's dismiss and share events are wired once to private handlers,
 * which forward to callbacks that each ShowQuestPrize installs. The intro, info and state popups
 * instead attach one-shot handlers on each show; these remove themselves when they fire. Reset
 * unhooks only the prize popup's handlers.
 */
using System;
using UnityEngine;

using iGUI;

using Debug = IxleNor.Debug;

namespace SocialFishing
{
    public class QuestGUIDirector
    {
        private IDialogDisplay                      m_dialogDisplay;
        private SmartPrefab<iGUISmartPrefab_QuestsPanel> m_questsPanel;
        public SocialFishing.Common.MessagesGUIContainer    m_messagesGUI;

        /// <summary>
        /// Each popup gets its own controller, created in Init. Intro and info use the same prefab
        /// type but separate instances, so their button labels and per-show handlers never mix.
        /// </summary>
        private CachedWindowController<iGUISmartPrefab_QuestInfo3Popup> questStateScreen;
        private CachedWindowController<iGUISmartPrefab_InformationPopup> introScreen;
        private CachedWindowController<iGUISmartPrefab_InformationPopup> infoScreen;
        private CachedWindowController<iGUISmartPrefab_QuestCompletePopup> prizeScreen;

        /// <summary>
        /// These are plain delegate fields, not events. ShowQuestPrize fills them, and the close
        /// callback or HideQuestPrize clears them. OnQuestPrizeShare and OnQuestPrizeClose invoke
        /// them.
        /// </summary>
        private Action QuestPrizeShareEvent;
        private Action QuestPrizeCloseEvent;
        /// <summary>
        /// Raised after a quest is added and after a New or Updated hint is set. It is not raised
        /// on removal, on a progress change or on setting the None hint.
        /// </summary>
        public event Action QuestsPanelChanged;

        /// <summary>
        /// True only when the constructor that takes a panel was used.
        /// </summary>
        public bool IsQuestsPanelUsed { get; private set; }

        public QuestGUIDirector(IDialogDisplay dialogDisplay, SmartPrefab<iGUISmartPrefab_QuestsPanel> questsPanel, SocialFishing.Common.MessagesGUIContainer messagesGUI)
        {
            Debug.Assert(questsPanel != null);
            Debug.Assert(dialogDisplay != null);

            m_dialogDisplay = dialogDisplay;
            m_messagesGUI = messagesGUI;
            m_questsPanel = questsPanel;

            // The panel stays hidden here; AddQuestToPanel enables it when the first quest
            // arrives.
            m_questsPanel.GuiElement.enabled = false;
            IsQuestsPanelUsed = true;

            // Init needs m_dialogDisplay already assigned, because every controller is built on
            // it.
            Init();
        }

        /// <summary>
        /// Without a panel, m_questsPanel is null, so all panel methods return early and
        /// QuestsPanelChanged is never raised.
        /// </summary>
        public QuestGUIDirector(IDialogDisplay dialogDisplay, SocialFishing.Common.MessagesGUIContainer messagesGUI)
        {
            Debug.Assert(dialogDisplay != null);

            m_dialogDisplay = dialogDisplay;
            m_messagesGUI = messagesGUI;
            m_questsPanel = null;
            IsQuestsPanelUsed = false;

            Init();
        }

        private void Init()
        {
            questStateScreen = new CachedWindowController<iGUISmartPrefab_QuestInfo3Popup>(m_dialogDisplay);
            introScreen = new CachedWindowController<iGUISmartPrefab_InformationPopup>(m_dialogDisplay);
            // The continue label is set once here rather than on each show.
            introScreen.Dialog.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
            infoScreen = new CachedWindowController<iGUISmartPrefab_InformationPopup>(m_dialogDisplay);
            infoScreen.Dialog.SetButtonLable(Localization.Translate("IDS_CONTINUE"));
            prizeScreen = new CachedWindowController<iGUISmartPrefab_QuestCompletePopup>(m_dialogDisplay);
            // These subscriptions last for the director's lifetime until Reset removes them. After
            // Reset, prize dismiss and share clicks no longer reach any callback.
            prizeScreen.Dialog.Dismissed += OnQuestPrizeClose;
            prizeScreen.Dialog.ShareButtonClicked += OnQuestPrizeShare;
        }

        /// <summary>
        /// Only the prize popup's handlers are detached. The one-shot handlers of the other popups
        /// remove themselves when they fire.
        /// </summary>
        public void Reset()
        {
            prizeScreen.Dialog.Dismissed          -= OnQuestPrizeClose;
            prizeScreen.Dialog.ShareButtonClicked -= OnQuestPrizeShare;
        }

        /// <summary>
        /// Forwards a share click to whatever callback ShowQuestPrize installed. With none
        /// installed, the click does nothing.
        /// </summary>
        private void OnQuestPrizeShare(IDismissableDialog dialog)
        {
            if (QuestPrizeShareEvent != null)
                QuestPrizeShareEvent();
        }

        /// <summary>
        /// Forwards dismissal to the installed close callback, which clears both prize callbacks.
        /// </summary>
        private void OnQuestPrizeClose(IDismissableDialog dialog)
        {
            if (QuestPrizeCloseEvent != null)
                QuestPrizeCloseEvent();
        }
        
        public void ShowAlert(String text, Action dismissedCallback)
        {
            m_messagesGUI.ShowAlert(text, dismissedCallback);
        }

        public void ShowQuestIntro(String questName,
                                   String questDescription,
                                   Catalog.XMLModel.Asset questAsset,
                                   Action questAccepted)
        {
            introScreen.Show();
            introScreen.Dialog.OnShowSound = AudioManager.Effects.QuestReceivedPopup;
            introScreen.Dialog.SetTitle(questName);
            introScreen.Dialog.SetDescription(questDescription);
            introScreen.Dialog.SetIcon(questAsset);

            // Both handlers are declared null first so that clearCallbacks can refer to them.
            // Whichever fires first removes both, so questAccepted runs once per show and handlers
            // do not pile up over repeated shows. On Continue, the handlers are cleared before
            // Hide, so if hiding raises Dismissed, questAccepted is not called a second time.
            Action<IDismissableDialog> dismissed = null;
            Action<IDismissableDialog> buttonClicked = null;
            Action clearCallbacks = () => { introScreen.Dialog.Dismissed -= dismissed;
                                            introScreen.Dialog.ContinueButtonClicked -= buttonClicked; };

            dismissed = (obj) => { clearCallbacks(); questAccepted(); };
            // Only the Continue path calls Hide; the dismissed path does not.
            buttonClicked = (obj) => { clearCallbacks(); questAccepted(); introScreen.Hide(); };

            introScreen.Dialog.Dismissed += dismissed;
            introScreen.Dialog.ContinueButtonClicked += buttonClicked;
        }

        public void ShowInfo(string title, string description, Catalog.XMLModel.Asset infoAsset, Action infoAccepted)
        {
            infoScreen.Show();
            infoScreen.Dialog.SetTitle(title);
            infoScreen.Dialog.SetDescription(description);
            infoScreen.Dialog.SetIcon(infoAsset);

            // Same one-shot pattern as ShowQuestIntro, applied to the info popup.
            Action<IDismissableDialog> dismissed = null;
            Action<IDismissableDialog> buttonClicked = null;
            Action clearCallbacks = () => { infoScreen.Dialog.Dismissed -= dismissed;
                                            infoScreen.Dialog.ContinueButtonClicked -= buttonClicked; };

            dismissed = (obj) => { clearCallbacks(); infoAccepted(); };
            buttonClicked = (obj) => { clearCallbacks(); infoAccepted(); infoScreen.Hide(); };

            infoScreen.Dialog.Dismissed += dismissed;
            infoScreen.Dialog.ContinueButtonClicked += buttonClicked;
        }

        /// <summary>
        /// Returns silently when there is no panel. The first added quest enables the panel that
        /// the constructor disabled, then listeners are told that the panel changed.
        /// </summary>
        public void AddQuestToPanel(string questID, Catalog.XMLModel.Asset picture, int qcCount, int resolvedQCCount, Action<string> questSelected, bool isNewQuest)
        {
            if (m_questsPanel == null)
                return;

            if (!m_questsPanel.GuiElement.enabled)
                m_questsPanel.GuiElement.enabled = true;

            m_questsPanel.Script.AddQuest(questID, picture, qcCount, resolvedQCCount, questSelected, isNewQuest);

            if (QuestsPanelChanged != null)
                QuestsPanelChanged();
        }

        /// <summary>
        /// Removing a quest neither hides the panel when it becomes empty nor raises
        /// QuestsPanelChanged.
        /// </summary>
        public void RemoveQuestFromPanel(string questID)
        {
            if (m_questsPanel == null)
                return;

            m_questsPanel.Script.RemoveQuest(questID);
        }

        /// <summary>
        /// Updates the stored progress without raising QuestsPanelChanged.
        /// </summary>
        public void SetQuestPanelObjectProgress(string questID, int resolvedQCCount)
        {
            if (m_questsPanel == null)
                return;

            m_questsPanel.Script.UpdateQuestProgress(questID, resolvedQCCount);
        }

        /// <summary>
        /// Marks the quest as New and notifies listeners.
        /// </summary>
        public void SetQuestsPanelObjectHintNew(string questID)
        {
            if (m_questsPanel == null)
                return;

            m_questsPanel.Script.SetQuestHint(questID, iGUISmartPrefab_QuestObject.Hint.New);

            if (QuestsPanelChanged != null)
                QuestsPanelChanged();
        }

        /// <summary>
        /// Marks the quest as Updated and notifies listeners.
        /// </summary>
        public void SetQuestsPanelObjectHintUpdated(string questID)
        {
            if (m_questsPanel == null)
                return;

            m_questsPanel.Script.SetQuestHint(questID, iGUISmartPrefab_QuestObject.Hint.Updated);

            if (QuestsPanelChanged != null)
                QuestsPanelChanged();
        }

        /// <summary>
        /// Clears the hint without notifying listeners.
        /// </summary>
        public void SetQuestsPanelObjectHintNone(string questID)
        {
            if (m_questsPanel == null)
                return;

            m_questsPanel.Script.SetQuestHint(questID, iGUISmartPrefab_QuestObject.Hint.None);
        }

        /// <summary>
        /// One row of the quest state popup. ShowQuestState passes its fields unchanged to
        /// AddQuestCondition. completeForMoneyClicked receives the popup itself, so a handler can
        /// pass it on to DisableQuestState, EnableQuestState or UpdateCurrentQuestStateScreen.
        /// </summary>
        public class QuestConditionDescription
        {
            public bool                           isCompleted;
            public string                         description;
            public int                            count;
            public int                            state;
            public int?                           completeForMoney;
            public Action<iGUISmartPrefab_QuestInfo3Popup> completeForMoneyClicked;
        }

        public void ShowQuestState(String questName,
                                   QuestConditionDescription[] conditions,
                                   Action stateAccepted)
        {
            questStateScreen.Show();
            questStateScreen.Dialog.SetQuestInfo(questName);

            // Rows are added in array order. An empty array shows only the quest name, and a null
            // array throws NullReferenceException in the foreach.
            foreach (var condition in conditions)
                questStateScreen.Dialog.AddQuestCondition(condition.isCompleted, condition.description, condition.count, condition.state, condition.completeForMoney, condition.completeForMoneyClicked);

            // Only dismissal is handled. The handler removes itself before calling stateAccepted,
            // so stateAccepted runs once per show.
            Action<IDismissableDialog> dismissed = null;
            dismissed = (obj) => { questStateScreen.Dialog.Dismissed -= dismissed; stateAccepted(); };
            questStateScreen.Dialog.Dismissed += dismissed;
        }

        /// <summary>
        /// The parameter hides the field of the same name, so this acts on the dialog passed in,
        /// not on the cached controller. EnableQuestState clears the same flag.
        /// </summary>
        public void DisableQuestState(iGUI.IDialog questStateScreen)
        {
            Debug.Assert(questStateScreen != null);
            questStateScreen.GetRootElement().passive = true;
        }

        public void EnableQuestState(iGUI.IDialog questStateScreen)
        {
            Debug.Assert(questStateScreen != null);
            questStateScreen.GetRootElement().passive = false;
        }

        /// <summary>
        /// Also acts on the passed popup rather than the cached controller, forwarding the
        /// condition's new values to SetState.
        /// </summary>
        public void UpdateCurrentQuestStateScreen(iGUISmartPrefab_QuestInfo3Popup questStateScreen,
                                                  int conditionIndex,
                                                  bool isCompleted,
                                                  int count,
                                                  int state)
        {
            Debug.Assert(questStateScreen != null);
            questStateScreen.SetState(conditionIndex, isCompleted, count, state);
        }

        public void ShowNotEnoughMoneyToSkipQCAlert(Action dismissedCallback)
        {
            ShowAlert(Localization.Translate("IDS_NO_ENOUGH_MONEY"), dismissedCallback);
        }

        /// <summary>
        /// The close and share callbacks are added with +=. If this is called twice before a close
        /// or HideQuestPrize, both sets fire on the next click.
        /// </summary>
        public void ShowQuestPrize(string questDescription, Catalog.Reward reward, Action rewardAccepted, Action rewardShare)
        {
            prizeScreen.Show();
            prizeScreen.Dialog.SetStyle(Localization.Translate("IDS_COMPLETED_QUEST_SCREEN_TITLE"), Localization.Translate("IDS_SHARE"), false);
            // questDescription is inserted into the localized format string through String.Format.
            prizeScreen.Dialog.SetQuestInfo(String.Format(Localization.Translate("IDS_COMPLETED_QUEST_SCREEN_DESCRIPTION"), questDescription), reward);

            Action prizeCloseCallback   = null;
            Action prizeShareCallback   = null;

            // Both fields are nulled before rewardAccepted runs, so a later share or close click
            // does nothing until ShowQuestPrize is called again.
            prizeCloseCallback = () =>
            {
                QuestPrizeShareEvent = null;
                QuestPrizeCloseEvent = null;
                rewardAccepted();
            };
            // The share callback leaves the fields in place, so each share click calls rewardShare
            // again.
            prizeShareCallback = () =>
            {
                rewardShare();
            };

            this.QuestPrizeCloseEvent += prizeCloseCallback;
            this.QuestPrizeShareEvent += prizeShareCallback;
        }

        /// <summary>
        /// Callbacks are cleared before Hide, so if hiding raises Dismissed, OnQuestPrizeClose
        /// finds nothing and rewardAccepted does not run.
        /// </summary>
        public void HideQuestPrize()
        {
            Debug.Assert(prizeScreen != null);

            QuestPrizeShareEvent = null;
            QuestPrizeCloseEvent = null;

            prizeScreen.Hide();
        }

        /// <summary>
        /// Sets the passive flag on the prize popup's root element; EnableQuestPrize clears it.
        /// </summary>
        public void DisableQuestPrize()
        {
            Debug.Assert(prizeScreen != null);
            prizeScreen.Dialog.GetRootElement().passive = true;
        }

        public void EnableQuestPrize()
        {
            Debug.Assert(prizeScreen != null);
            prizeScreen.Dialog.GetRootElement().passive = false;
        }

        public void ShowNotFBAlert()
        {
            m_messagesGUI.ShowFacebookRequiredDialog();
        }
    }
}
