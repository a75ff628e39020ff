/*
 * Shows a scrollable column of quests, each kept as a QuestModel in a dictionary keyed by quest ID
 * and drawn through two views managed by a scroll helper. Init builds the views and gives the
 * helper callbacks that fill a view from a model, blank a view, and show or grey out the up and
 * down scroll buttons. AddQuest, RemoveQuest, UpdateQuestProgress and SetQuestHint change the
 * models and ask the helper to add, remove or redraw them, then refresh the side buttons and hit
 * area. The Visibility property slides the panel in or out, while the side buttons only raise
 * VisibilityButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using SocialFishing.Catalog.XMLModel;
using log4net;

public class iGUISmartPrefab_QuestsPanel : SmartObjectBase 
{
    private static readonly ILog LOG = LogManager.GetLogger(typeof(iGUISmartPrefab_QuestsPanel));

    /// <summary>
    /// Holds one quest's data so that whichever view the helper binds it to can be filled from it.
    /// </summary>
    private class QuestModel
    {
        public string questID
        {
            get;
            set;
        }

        public Asset picture
        {
            get;
            set;
        }

        public int qcCount
        {
            get;
            set;
        }

        public int resolvedQCCount
        {
            get;
            set;
        }

        public Action<string> questSelected
        {
            get;
            set;
        }

        public iGUISmartPrefab_QuestObject.Hint hint
        {
            get;
            set;
        }

        /// <summary>
        /// Plays the click sound before passing this quest's ID to the callback given in AddQuest.
        /// </summary>
        public void OnQuestSelected()
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
            questSelected.Invoke(questID);
        }
    }

    /// <summary>
    /// Spacing passed to GetPositionFromGizmo when laying out the quest views.
    /// </summary>
    private const int _distanceBetweenQuests = 10;

    [HideInInspector]
    public iGUIContainer questsContainer;
    [HideInInspector]
    public iGUIContainer questDownButtonContainer;
    [HideInInspector]
    public iGUIContainer questUpButtonContainer;
    [HideInInspector]
    public iGUIButton questDownButton;
    [HideInInspector]
    public iGUIButton questUpButton;
    [HideInInspector]
    public iGUIButton questLeftButton;
    [HideInInspector]
    public iGUIButton questRightButton;
    [HideInInspector]
    public iGUIContainer questsSW;
    [HideInInspector]
    public iGUIContainer hitAreaContainer;

    /// <summary>
    /// Maps quest ID to model; its count drives the side buttons, the hit area and whether
    /// Visibility may change.
    /// </summary>
    private Dictionary<string, QuestModel> m_questObjects;
    private bool m_visibility;
    private iGUIScrollContainerHelper<QuestModel, SmartPrefab<iGUISmartPrefab_QuestObject>> m_scrollContainerHelper;

    public iGUIElement GetRootElement()
    {
        return questsContainer;
    }

    public event Action VisibilityButtonClicked;

    protected override void Init ()
    {
        // The first delegate binds a model to a view, enabling it and routing clicks to the model.
        // The second clears the callback before disabling the view, so a hidden view does not call
        // back into a quest. The last four let the helper show or grey out the scroll buttons.
        m_scrollContainerHelper = new iGUIScrollContainerHelper<QuestModel, SmartPrefab<iGUISmartPrefab_QuestObject>>(
            CreateQuestViews(),
            delegate(QuestModel model, SmartPrefab<iGUISmartPrefab_QuestObject> view ) {
                LOG.Debug("setViewDataFunc: " + model.questID);
                view.GuiElement.enabled = true;
                view.Script.SetQuestInfo(model.picture, model.qcCount, model.resolvedQCCount);
                view.Script.SetHint(model.hint);
                view.Script.SetButtonClickCallbeck(() => model.OnQuestSelected());
            },
            delegate(SmartPrefab<iGUISmartPrefab_QuestObject> view) {
                LOG.Debug("hideViewDataFunc");
                view.Script.SetButtonClickCallbeck(null);
                view.GuiElement.enabled = false;
            },
            delegate(bool visible) { questUpButton.enabled = visible; },
            delegate(bool visible) { questDownButton.enabled = visible; },
            delegate(bool passive) { questUpButton.passive = passive; },
            delegate(bool passive) { questDownButton.passive = passive; }
            );

        m_questObjects = new Dictionary<string, QuestModel>();
        // The panel starts as shown, so the first Visibility change that has an effect is a hide.
        m_visibility = true;

        iGUIButtonActionWrapper.WrapButtonClickCallback(questUpButton, (_) => { m_scrollContainerHelper.ScrollPageUp(); });
        iGUIButtonActionWrapper.WrapButtonClickCallback(questDownButton, (_) => { m_scrollContainerHelper.ScrollPageDown(); });
        // Both side buttons only raise VisibilityButtonClicked; the panel changes nothing itself
        // here.
        iGUIButtonActionWrapper.WrapButtonClickCallback(questLeftButton, OnVisibilityButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(questRightButton, OnVisibilityButtonClick);
    }

    void OnVisibilityButtonClick(iGUIElement caller)
    {
        if (VisibilityButtonClicked != null)
            VisibilityButtonClicked();
    }

    private void UpdateShowHideButtonsVisibility()
    {
        // With quests present, exactly one side button is shown: left while the panel is visible,
        // right while it is hidden. With no quests both are off.
        if (m_questObjects.Count > 0)
        {
            if (m_visibility)
            {
                questLeftButton.enabled = true;
                questRightButton.enabled = false;
            }
            else
            {
                questLeftButton.enabled = false;
                questRightButton.enabled = true;
            }
        }
        else
        {
            questLeftButton.enabled = false;
            questRightButton.enabled = false;
        }
    }

    private SmartPrefab<iGUISmartPrefab_QuestObject>[] CreateQuestViews()
    {
        // Only two views are created; the helper shows the models through these and pages with the
        // up and down buttons.
        const int questsCount = 2;
        var list = new List<SmartPrefab<iGUISmartPrefab_QuestObject>>();
        for (int i = 0; i < questsCount; ++i)
        {
            var item = SmartPrefab<iGUISmartPrefab_QuestObject>.Create(questsSW);
            list.Add(item);
            // GetPositionFromGizmo gives a slot for each of the questsCount views, spaced by
            // _distanceBetweenQuests. The i-th slot is taken and its x reset to 0 so the views
            // share one left edge.
            var itemPosition = questsSW.GetPositionFromGizmo(item.GuiElement, questsCount, _distanceBetweenQuests)[i];
            itemPosition.x = 0;
            item.GuiElement.setPositionAndSize(itemPosition);
        }

        return list.ToArray();
    }

    void UpdateHitArea()
    {
        /// catch exception, because for now Quest panel is disposed during StopGame procedure
        try
        {
            // The hit area follows the number of quests: two or more cover the whole container,
            // one covers half its height from the origin, and none collapses it to zero size.
            if (m_questObjects.Count > 1)
            {
                hitAreaContainer.setPositionAndSize(new Rect(0, 0, 1, 1));
            }
            else
                if (m_questObjects.Count > 0)
                {
                    hitAreaContainer.setPositionAndSize(new Rect(0, 0, 1, 0.5f));
                }
                else
                {
                    hitAreaContainer.setPositionAndSize(new Rect(0, 0, 0, 0));//disable
                }
        }
        catch (Exception e)
        {
            LOG.Warn("Quests panel hitAreaContainer.setPositionAndSize exception: " + e);
        }
    }
    
    public void AddQuest(string questID, Asset picture, int qcCount, int resolvedQCCount, System.Action<string> questSelected, bool isNewQuest)
    {
        // The assert reports a repeated ID; Dictionary.Add on a repeated key throws in any case.
        IxleNor.Debug.Assert(!m_questObjects.ContainsKey(questID), "A quest can not be added to panel twice: " + questID);
        LOG.Debug("QuestsPanel:AddQuest: " + questID);
        var quest = new QuestModel()
        {
            questID = questID, 
            picture = picture, 
            qcCount = qcCount,
            resolvedQCCount = resolvedQCCount, 
            questSelected = questSelected,
            hint = isNewQuest ? iGUISmartPrefab_QuestObject.Hint.New : iGUISmartPrefab_QuestObject.Hint.None
        };
        // The dictionary and the helper hold the same model instance, which later calls change in
        // place.
        m_questObjects.Add(questID, quest);
        m_scrollContainerHelper.AddElement(quest);

        // A new quest is scrolled into view so that its New hint can be seen.
        if (isNewQuest)
            m_scrollContainerHelper.ScrollTo(quest);

        UpdateShowHideButtonsVisibility();
        UpdateHitArea();
    }

    public void RemoveQuest(string questID)
    {
        IxleNor.Debug.Assert(m_questObjects.ContainsKey(questID), "Trying to remove not existing quest: " + questID);
        LOG.Debug("QuestsPanel:RemoveQuest: " + questID);
        // The helper is given the same instance that AddQuest passed to it, so the model is read
        // before the dictionary entry is removed.
        m_scrollContainerHelper.RemoveElement(m_questObjects[questID]);
        m_questObjects.Remove(questID);
        UpdateShowHideButtonsVisibility();
        UpdateHitArea();
    }

    public void UpdateQuestProgress(string questID, int resolvedQCCount)
    {
        IxleNor.Debug.Assert(m_questObjects.ContainsKey(questID), "Trying to update progress of not existing quest: " + questID);
        LOG.Debug("QuestsPanel:UpdateQuestProgress: " + questID);
        // The model is changed in place, and then the helper is asked to redraw that model's view.
        m_questObjects[questID].resolvedQCCount = resolvedQCCount;
        m_scrollContainerHelper.UpdateView(m_questObjects[questID]);
    }

    public void SetQuestHint(string questID, iGUISmartPrefab_QuestObject.Hint hint)
    {
        IxleNor.Debug.Assert(m_questObjects.ContainsKey(questID), "Trying to set hint of not existing quest: " + questID);
        LOG.Debug("QuestsPanel:SetQuestHint: " + questID + ", " + hint);
        m_questObjects[questID].hint = hint;
        m_scrollContainerHelper.UpdateView(m_questObjects[questID]);
        // New and Updated hints also scroll the quest into view; None leaves the scroll position
        // alone.
        if (hint == iGUISmartPrefab_QuestObject.Hint.Updated || hint == iGUISmartPrefab_QuestObject.Hint.New)
            m_scrollContainerHelper.ScrollTo(m_questObjects[questID]);
    }

    public bool Visibility
    {
        get { return m_visibility; }
        set
        {
            LOG.Debug("ChangeVisibility, from " + m_visibility + " to " + value);
            // An unchanged value and an empty panel are both ignored, so with no quests the flag
            // keeps its old value.
            if (m_visibility == value || m_questObjects.Count == 0)
                return;
            m_visibility = value;

            // Only the position changes: y becomes 0.5 and x becomes 0 or minus the container's
            // own width, which puts it wholly left of its origin. For example, a width of 0.3
            // gives x = -0.3.
            var newPos = questsContainer.rect;
            newPos.y = 0.5f;
            if (m_visibility == true)
            {
                newPos.x = 0;
                questsSW.enabled = true;
                questLeftButton.enabled = true;
                questRightButton.enabled = false;
            }
            else 
            {
                newPos.x = -questsContainer.rect.width;
                questsSW.enabled = false;
                questLeftButton.enabled = false;
                questRightButton.enabled = true;
            }
            // let's end up moving quest panel by tweening -
            //it looks better and scroll container is optimized to place panel smoothly
            questsContainer.moveTo(newPos, 0); 
        }
    }
}
