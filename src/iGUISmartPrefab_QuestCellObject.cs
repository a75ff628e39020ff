/*
 * One quest condition row: task text, then either a "done" image or a "state / count" progress
 * label, and an optional skip button that completes the condition for money. Init wraps the button
 * once. SetCompleteForMoney later only swaps the callback on that wrapper, so one cell can be
 * refilled many times.
 */
using System;
using UnityEngine;

public class iGUISmartPrefab_QuestCellObject : SmartObjectBase, iGUI.IDialog
{
    [HideInInspector] public iGUI.iGUIPanel objQuestCellObjectPanel;
    [HideInInspector] public iGUI.iGUIContainer gizmoButtonSkip;
    [HideInInspector] public iGUI.iGUIImage imageDone;
    [HideInInspector] public iGUI.iGUILabel labelCount;
    [HideInInspector] public iGUI.iGUILabel labelTask;
    [HideInInspector] public iGUI.iGUIContainer buttonMessagesGreenObjectContainer;
    [HideInInspector] public iGUI.iGUIButton Button;
    [HideInInspector] public iGUI.iGUILabel ButtonLabel;
    [HideInInspector] public iGUI.iGUIImage skipButtonImage;        
    private const string _skipLabel = "skip";

    /// <summary>
    /// Created in Init and reused. Each SetCompleteForMoney call replaces its click callback.
    /// </summary>
    private iGUIButtonActionWrapper buttonWrapper;

    public iGUI.iGUIElement GetRootElement()
    {
        return objQuestCellObjectPanel;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        buttonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(Button);
    }

    public void SetState(bool isCompleted, int count, int state)
    {
        // The done image and the progress label are mutually exclusive.
        imageDone.enabled = isCompleted;
        labelCount.enabled = !isCompleted;

        if (!isCompleted)
        {
            // Progress shows state first. For example, state 2 and count 5 give "2 / 5".
            labelCount.label.text = string.Format("{0} / {1}", state, count);
        }
        else
        {
            // A completed condition hides the skip button. The not-completed branch leaves it
            // unchanged, and SetCompleteForMoney decides its visibility.
            gizmoButtonSkip.enabled = false;
        }
    }

    private void SetDescriptiob(string description)
    {
        labelTask.label.text = description;
    }

    private void SetCompleteForMoney(int? completeForMoney, Action completeForMoneyClicked)
    {
        // A null price hides the skip button. Otherwise the label shows the prefix and the price,
        // for example "skip 50".
        if (completeForMoney == null)
        {
            gizmoButtonSkip.enabled = false;
        }
        else
        {
            gizmoButtonSkip.enabled = true;
            ButtonLabel.label.text = string.Format(_skipLabel + " {0}", completeForMoney);
            buttonWrapper.SetClickCallback(() => { completeForMoneyClicked(); });
        }
    }

    public void SetQuestInfo(bool isCompleted, string description,
        int count, int state, int? completeForMoney, Action completeForMoneyClicked)
    {
        SetDescriptiob(description);
        SetState(isCompleted, count, state);

        // Completed conditions skip this call because SetState has already hidden the skip button.
        if (!isCompleted)
        {
            SetCompleteForMoney(completeForMoney, completeForMoneyClicked);
        }
    }
}
