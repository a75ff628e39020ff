/*
 * Quest information popup that lists up to three condition rows under the quest name. It grows
 * taller for each row after the first. Init builds the three QuestCellObject rows once.
 * SetQuestInfo or a show hides them and restores the single-row height, and each AddQuestCondition
 * then reveals the next row in order. showCounter counts shows minus button closes, and an error
 * is logged when a show starts while the count is not zero.
 */
using System;
using System.Collections.Generic;
using log4net;
using UnityEngine;

public class iGUISmartPrefab_QuestInfo3Popup : SmartObjectBase, iGUI.IDismissableDialog
{
    private static ILog LOG = LogManager.GetLogger(typeof(iGUISmartPrefab_QuestInfo3Popup));
    private const int _distanceBetweenQuests = 8;
#pragma warning disable 0108
    [HideInInspector] public iGUI.iGUIPanel questInfo3Popup;
    [HideInInspector] public iGUI.iGUIButton questInfo3AcceptButton;
    [HideInInspector] public iGUI.iGUIButton questInfo3CrossButton;
    [HideInInspector] public iGUI.iGUIContainer buttonBigVeryLongContainer;
    [HideInInspector] public iGUI.iGUILabel buttonAcceptLabel;
    [HideInInspector] public iGUI.iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector] public iGUI.iGUIContainer CellsContainer;

    /// <summary>
    /// Exactly three rows, created in Init and reused. They are shown or hidden, never recreated.
    /// </summary>
    private List<iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject>> m_questConditionObjects;
    /// <summary>
    /// Index of the next free row. It is reset to 0 by ResetStateSubViews, and only three
    /// AddQuestCondition calls fit between resets.
    /// </summary>
    private int m_addedQuestConditionIndex;


    /// <summary>
    /// Panel height with one row, taken from the layout in Init. Each reset returns the panel to
    /// this height.
    /// </summary>
    private float m_singleRowScreenHeight;
#pragma warning restore 0108

    public event Action<iGUI.IDismissableDialog> Dismissed;
    private int showCounter;

    public iGUI.iGUIElement GetRootElement()
    {
        return questInfo3Popup;
    }

    public void OnShow()
    {
        InitOnShow();
    }

    public void OnHide()
    {
        ResetOnHide();
    }

    protected override void Init()
    {
        m_questConditionObjects = new List<iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject>>();
        m_singleRowScreenHeight = questInfo3Popup.rect.height;
        iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject> newQuestCondition =
            iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject>.Create(CellsContainer);
        m_questConditionObjects.Add(newQuestCondition);
        newQuestCondition = iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject>.Create(CellsContainer);
        m_questConditionObjects.Add(newQuestCondition);
        newQuestCondition = iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject>.Create(CellsContainer);
        m_questConditionObjects.Add(newQuestCondition);
        iGUIButtonActionWrapper.WrapButtonClickCallback(questInfo3CrossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(questInfo3AcceptButton, OnAcceptedButtonClick);
    }


    private void InitOnShow()
    {
        // A non-zero value here means the previous show was not closed by either button, since
        // only those decrement the counter.
        if (showCounter != 0)
        {
            LOG.Error(
                "QuestInfo3Popup show counter is corrupted: " + showCounter);
        }

        showCounter++;

        ResetStateSubViews();
    }

    private void ResetStateSubViews()
    {
        // The row counter, panel height and visibility of all three rows are reset together.
        // Otherwise a later AddQuestCondition would extend a panel that is already enlarged.
        questInfo3Popup.setHeight(m_singleRowScreenHeight);
        m_addedQuestConditionIndex = 0;
        m_questConditionObjects[0].GuiElement.enabled = false;
        m_questConditionObjects[1].GuiElement.enabled = false;
        m_questConditionObjects[2].GuiElement.enabled = false;
    }

    private void ResetOnHide()
    {
      
    }

    private void OnDestroy()
    {
        ResetOnHide();
    }

    private void OnCrossButtonClick(iGUI.iGUIElement caller)
    {
        // Only the cross and accept buttons decrement the counter. OnHide does not change it.
        showCounter--;
        ResetStateSubViews();
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);

        if (Dismissed != null)
        {
            Dismissed(this);
        }
    }

    private void OnAcceptedButtonClick(iGUI.iGUIElement caller)
    {
        showCounter--;
        ResetStateSubViews();

        if (Dismissed != null)
        {
            Dismissed(this);
        }
        
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void SetQuestName(string questName)
    {
        questInfo3Popup.label.text = questName;
    }
    
    public void SetQuestInfo(string questName)
    {
        // Clears previously added rows, so callers set the name first and then add the conditions.
        ResetStateSubViews();
        SetQuestName(questName);
    }

    public void AddQuestCondition(bool isCompleted, string description,
        int count, int state, int? completeForMoney, Action<iGUISmartPrefab_QuestInfo3Popup> completeForMoneyClicked)
    {
        LOG.InfoFormat("AddQuestCondition, desc: {0}, addedQuestConditionIndex: {1}, states container size: {2}", description, m_addedQuestConditionIndex, m_questConditionObjects.Count);

        // Takes the next row and increments the index. A fourth call without a reset would read
        // past the three-row list.
        iGUI.SmartPrefab<iGUISmartPrefab_QuestCellObject> newQuestCondition =
            m_questConditionObjects[m_addedQuestConditionIndex++];

        newQuestCondition.GuiElement.enabled = true;
        // The cell's parameterless callback is wrapped so the handler receives this popup.
        newQuestCondition.Script.SetQuestInfo( isCompleted, description,
            count, state, completeForMoney, () => { completeForMoneyClicked(this); } );

        // The first row fits in the single-row height, and each later row adds its own height.
        // Example: a base of 200 and rows of 60 give 260 after two rows and 320 after three.
        if (m_addedQuestConditionIndex > 1)
        {
            float newQuestConditionHeight = newQuestCondition.GuiElement.rect.height;
            questInfo3Popup.setHeight(
                questInfo3Popup.rect.height + newQuestConditionHeight );
        }
    }

    /// <summary>
    /// Updates a row's state in place without changing the layout. conditionIndex must be 0–2.
    /// </summary>
    public void SetState(int conditionIndex, bool isCompleted, int count, int state)
    {
        m_questConditionObjects[conditionIndex].Script.SetState(isCompleted, count, state);
    }
}
