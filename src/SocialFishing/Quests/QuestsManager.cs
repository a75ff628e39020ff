/*
 * Keeps quest tracking in step with the player's profile. Init, run at each login, builds a
 * controller for every active quest and a watcher for every remaining catalog quest. A watcher
 * that fires becomes an active quest, and a completed quest is moved, rewarded and saved. Intro
 * and prize screens queue up and show one at a time. Update handles deferred saves and the next
 * screen on a later frame.
 */
using System;
using System.Collections.Generic;

using log4net;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace SocialFishing.Quests
{
    /// <summary>
    /// Owns the quests of the logged-in player across scenes: one QuestController per active quest of
    /// the profile and one PotentialQuestController per enabled catalog quest not yet taken or done.
    /// A quest whose triggers hold is added to the profile; a completed one is moved to the
    /// completed quests and its reward paid. Intros and prizes wait until a scene gives its
    /// QuestGUIDirector and are then shown one at a time.
    /// </summary>
    public class QuestsManager : GameObjectGameSingleton<QuestsManager>
    {
        private static ILog LOG = LogManager.GetLogger(typeof(QuestsManager));

        /// <summary>
        /// Active quests in start order; a controller is removed before its completion is
        /// processed, which makes completion run only once.
        /// </summary>
        private List<QuestController> m_quests = new List<QuestController>();
        /// <summary>
        /// Catalog quests still waiting for their triggers; each one leaves this list when it
        /// fires.
        /// </summary>
        private List<PotentialQuestController> m_potentialQuests = new List<PotentialQuestController>();
        private QuestGUIDirector m_guiDirector;
        /// <summary>
        /// Pending screens; each action opens one window, and its close path calls OnScreenClosed.
        /// </summary>
        private Queue<Action> m_screens = new Queue<Action>();
        /// <summary>
        /// The screen now open, kept so that a new GUI director can reopen it; null when none is
        /// open.
        /// </summary>
        private Action m_shownScreen;
        /// <summary>
        /// Quests added this session, flagged new on the panel until they are picked or completed.
        /// </summary>
        private HashSet<string> m_newQuests = new HashSet<string>();
        /// <summary>
        /// Ids currently on the panel, used to skip duplicates and to know what to update or
        /// remove.
        /// </summary>
        private HashSet<string> m_questsOnPanel = new HashSet<string>();
        private bool m_progressChanged;

        protected override void InitSingletonInstance()
        {
            // Subscribed first so that later logins also run Init; the direct call covers a
            // profile that was ready before this manager existed.
            GameEventsManager.SharedInstance.UserLogin += Init;
            if (UserProfileManager.GetInstance().IsInitialized())
                Init();
        }

        #region Public

        /// <summary>
        /// Joins the scene's quest windows and panel (null detaches them when the scene goes).
        /// </summary>
        public void SetGUIDirector(QuestGUIDirector guiDirector)
        {
            m_guiDirector = guiDirector;
            // Cleared because a new director brings an empty panel; every active quest is then
            // added again.
            m_questsOnPanel.Clear();
            if (m_guiDirector == null)
                return;

            foreach (var controller in m_quests)
                AddToPanel(controller);

            // A screen left open in the old scene is opened again in the new one instead of being
            // dropped.
            if (m_shownScreen != null)
                m_shownScreen();
            else
                ShowNextScreen();
        }

        #endregion

        #region Quests

        private void Init()
        {
            LOG.Debug("QuestsManager Init");
            // Reset first, so a second login does not keep the previous profile's controllers and
            // screens.
            Reset();
            UPProfile profile = UserProfileManager.GetInstance().GetProfile().Profile;

            foreach (var quest in profile.Quests.Objects)
            {
                QuestController controller = StartQuest(new QuestController(OnQuestCompleted, OnQuestUpdated, quest), profile);
                // A popup or control point quest is completed by reading its intro.
                if (IsCompletedOnIntro(controller) && controller.IsQuestCompleted)
                    ShowScreen(() => ShowIntro(controller));
            }

            foreach (var quest in CatalogManager.Shared.QuestsCatalogManager.GetAllQuests())
            {
                string id = quest.XmlModel.id;
                if (!quest.Enabled || profile.Quests.IsObjectExists(id) || profile.QuestsCompleted.IsObjectExists(id))
                    continue;

                var potentialQuest = new PotentialQuestController(OnPotentialQuestReady, quest);
                m_potentialQuests.Add(potentialQuest);
                // Added before Init: if Init fires at once, OnPotentialQuestReady must find the
                // watcher in the list to remove it.
                potentialQuest.Init(profile);
            }
        }

        private void Reset()
        {
            foreach (var controller in m_quests)
                controller.Reset();
            foreach (var potentialQuest in m_potentialQuests)
                potentialQuest.Reset();

            m_quests.Clear();
            m_potentialQuests.Clear();
            m_screens.Clear();
            m_shownScreen = null;
            m_newQuests.Clear();
        }

        private QuestController StartQuest(QuestController controller, UPProfile profile)
        {
            // Listed before Init, which may complete the quest at once.
            m_quests.Add(controller);
            controller.Init(profile);
            return controller;
        }

        private static bool IsCompletedOnIntro(QuestController controller)
        {
            var xml = controller.Quest.QuestDescription.XmlModel;
            return xml.IsPopup || xml.IsControlPoint;
        }

        private void OnPotentialQuestReady(PotentialQuestController potentialQuest)
        {
            Quest quest = potentialQuest.Quest;
            LOG.Info("Quest appeared: " + quest.XmlModel.id);
            m_potentialQuests.Remove(potentialQuest);
            // The watcher is reset once it has fired and is no longer listed.
            potentialQuest.Reset();

            UserProfileManager manager = UserProfileManager.GetInstance();
            UPProfile profile = manager.GetProfile().Profile;
            var upQuest = new UPQuest(quest);
            manager.BeginUpdate();
            profile.Quests.AddObject(upQuest);
            // Marked new before AddToPanel, so its panel entry shows the new flag.
            m_newQuests.Add(quest.XmlModel.id);
            var controller = new QuestController(OnQuestCompleted, OnQuestUpdated, upQuest);
            // The intro goes before any prize of a quest that is done as soon as it starts.
            ShowScreen(() => ShowIntro(controller));
            StartQuest(controller, profile);
            AddToPanel(controller);
            manager.UpdateProfile();
            manager.EndUpdate();
        }

        private void OnQuestUpdated(QuestController controller)
        {
            string id = controller.Quest.QuestRaw.id;
            // Only quests on the current panel get their progress and hint refreshed.
            if (m_guiDirector != null && m_questsOnPanel.Contains(id))
            {
                m_guiDirector.SetQuestPanelObjectProgress(id, controller.ResolvedQuestConditionsCount);
                m_guiDirector.SetQuestsPanelObjectHintUpdated(id);
            }
            // Saved on the next frame: a save raises UserProfileWasUpdated, which the condition
            // controllers handle, and this call comes from inside one of them.
            m_progressChanged = true;
        }

        /// <summary>
        /// Moves the quest to the completed ones and pays its reward; the prize screen follows.
        /// </summary>
        private void OnQuestCompleted(QuestController controller)
        {
            // Remove returns false when the quest was already completed, so a second call, such as
            // one from an intro callback, does nothing.
            if (!m_quests.Remove(controller))
                return;
            controller.Reset();

            Quest quest = controller.Quest.QuestDescription;
            string id = quest.XmlModel.id;
            LOG.Info("Quest completed: " + id);
            // Remove is true only if the quest was on the panel, so otherwise the panel call is
            // skipped.
            if (m_guiDirector != null && m_questsOnPanel.Remove(id))
                m_guiDirector.RemoveQuestFromPanel(id);
            m_newQuests.Remove(id);

            UserProfileManager manager = UserProfileManager.GetInstance();
            UPProfile profile = manager.GetProfile().Profile;
            manager.BeginUpdate();
            profile.Quests.RemoveObject(controller.Quest);
            profile.QuestsCompleted.AddObject(new UPQuestCompleted(quest));
            // The reward is paid inside the same update as the list move, then saved once by
            // UpdateProfile.
            manager.Inventory.ReceiveReward(quest.Reward);
            manager.UpdateProfile();
            manager.EndUpdate();

            GameEventsManager.SharedInstance.OnQuestCompleted(quest);
            // Popup quests get no prize screen; their intro was their only window.
            if (!quest.XmlModel.IsPopup)
                ShowScreen(() => ShowPrize(quest));
        }

        /// <summary>
        /// Pays the condition's price in money and marks it reached.
        /// </summary>
        private void SkipCondition(QuestController controller, int index, IQuestCondition condition, iGUISmartPrefab_QuestInfo3Popup screen)
        {
            int price = condition.CompleteForMoney.Value;
            IQuestConditionController conditionController = controller.QuestConditions[index];
            // A condition already reached, for example while the window was open, is not charged.
            if (conditionController.IsConditionTrue())
                return;

            UserProfileManager manager = UserProfileManager.GetInstance();
            if (!manager.Resource.HaveEnoughMoneyOrCoins(price, Currency.Money))
            {
                // The quest window is disabled under the alert and enabled again when the alert
                // closes.
                m_guiDirector.DisableQuestState(screen);
                m_guiDirector.ShowNotEnoughMoneyToSkipQCAlert(() => m_guiDirector.EnableQuestState(screen));
                return;
            }

            LOG.Info("Quest condition skipped for money: " + controller.Quest.QuestRaw.id + "/" + index);
            manager.BeginUpdate();
            manager.Resource.ChangeMoney(-price);
            GameEventsManager.SharedInstance.OnQuestConditionCompletedForMoney(controller.Quest.QuestDescription, index, price);
            // The row is shown as reached, with its full count as both state and target, before
            // the controller skips.
            m_guiDirector.UpdateCurrentQuestStateScreen(screen, index, true, GetCount(condition), GetCount(condition));
            conditionController.SkipForMoney();
            manager.UpdateProfile();
            manager.EndUpdate();
        }

        private static int GetCount(IQuestCondition condition)
        {
            var countable = condition as ICountableQuestCondition;
            // A condition without a count counts as one step: 0 or 1 of 1.
            return countable != null ? countable.GetCount() : 1;
        }

        #endregion

        #region Screens

        private void AddToPanel(QuestController controller)
        {
            string id = controller.Quest.QuestRaw.id;
            // Skipped when there is no panel, the quest is no longer active, it is a popup, or its
            // id is already on the panel (Add returns false on a duplicate).
            if (m_guiDirector == null || !m_quests.Contains(controller) || controller.Quest.QuestDescription.XmlModel.IsPopup || !m_questsOnPanel.Add(id))
                return;

            m_guiDirector.AddQuestToPanel(id, controller.Quest.QuestDescription.XmlModel.PanelPicture, controller.QuestConditions.Count,
                controller.ResolvedQuestConditionsCount, OnQuestSelected, m_newQuests.Contains(id));
        }

        private void ShowScreen(Action screen)
        {
            m_screens.Enqueue(screen);
            // Shown at once only when a director is present and nothing is open; otherwise it
            // waits for a later ShowNextScreen.
            ShowNextScreen();
        }

        private void ShowNextScreen()
        {
            if (m_guiDirector == null || m_shownScreen != null || m_screens.Count == 0)
                return;

            m_shownScreen = m_screens.Dequeue();
            m_shownScreen();
        }

        /// <summary>
        /// The next screen comes on the next frame: a window closes after its callback has run, and
        /// the intro window is reused.
        /// </summary>
        private void OnScreenClosed()
        {
            m_shownScreen = null;
        }

        private void Update()
        {
            // Saves at most once per frame, however many conditions changed.
            if (m_progressChanged)
            {
                m_progressChanged = false;
                UserProfileManager.GetInstance().UpdateProfile();
            }
            // Picks up the next queued screen after a window closed on an earlier frame.
            ShowNextScreen();
        }

        private void ShowIntro(QuestController controller)
        {
            var xml = controller.Quest.QuestDescription.XmlModel;
            m_guiDirector.ShowQuestIntro(xml.Name, xml.Description, xml.Picture, () =>
            {
                // Checked again at close time, because the quest may have been completed or
                // removed since the intro was queued.
                if (m_quests.Contains(controller) && IsCompletedOnIntro(controller) && controller.IsQuestCompleted)
                    OnQuestCompleted(controller);
                // Cleared after OnQuestCompleted, so a prize it queues waits for the next frame
                // instead of opening now.
                OnScreenClosed();
            });
        }

        private void ShowPrize(Quest quest)
        {
            m_guiDirector.ShowQuestPrize(quest.XmlModel.Name, quest.Reward, () =>
            {
                m_guiDirector.HideQuestPrize();
                OnScreenClosed();
            }, () =>
            {
                // A guest cannot share, so an alert is shown and the prize window stays open.
                if (UserSessionManager.GetInstance().IsUserAGuest())
                {
                    m_guiDirector.ShowNotFBAlert();
                    return;
                }
                // While sharing, the window is disabled; success closes it, and cancel or error
                // enables it again.
                m_guiDirector.DisableQuestPrize();
                SocialFishing.FBDialogs.ShareingHelper.ShareQuestReward(quest, () =>
                {
                    m_guiDirector.HideQuestPrize();
                    OnScreenClosed();
                }, () => m_guiDirector.EnableQuestPrize(),
                error => SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage("ShareQuestReward", error, m_guiDirector.m_messagesGUI, () => m_guiDirector.EnableQuestPrize()));
            });
        }

        /// <summary>
        /// Shows the conditions of a quest picked on the panel, each with its progress and, while
        /// not reached, its price to skip.
        /// </summary>
        private void OnQuestSelected(string questId)
        {
            // Null when no active quest has this id, for example right after completion; nothing
            // opens then.
            QuestController controller = m_quests.Find(questController => questController.Quest.QuestRaw.id == questId);
            if (controller == null)
                return;

            // Opening a quest clears its new mark and its panel hint.
            m_newQuests.Remove(questId);
            m_guiDirector.SetQuestsPanelObjectHintNone(questId);

            var rows = new List<QuestGUIDirector.QuestConditionDescription>();
            // Counts only enabled conditions, to match QuestConditions: for conditions [A,
            // disabled, B], A uses controller 0 and B uses controller 1.
            int index = 0;
            foreach (IQuestCondition condition in controller.Quest.QuestDescription.Conditions)
            {
                // A disabled condition has no controller (see QuestController.Init).
                if (condition == null)
                    continue;

                IQuestConditionController conditionController = controller.QuestConditions[index];
                var countable = conditionController as ICountableQuestConditionController;
                bool isCompleted = conditionController.IsConditionTrue();
                // Copied per row so each skip handler keeps its own index; without the copy, all
                // the closures would see the final index.
                int conditionIndex = index++;
                rows.Add(new QuestGUIDirector.QuestConditionDescription
                {
                    isCompleted = isCompleted,
                    description = condition.Description,
                    count = GetCount(condition),
                    state = countable != null ? countable.GetCount() : (isCompleted ? 1 : 0),
                    completeForMoney = isCompleted ? null : condition.CompleteForMoney,
                    completeForMoneyClicked = screen => SkipCondition(controller, conditionIndex, condition, screen)
                });
            }

            // The close callback does nothing; skip buttons act through their own handlers.
            m_guiDirector.ShowQuestState(controller.Quest.QuestDescription.XmlModel.Name, rows.ToArray(), () => { });
        }

        #endregion
    }
}
