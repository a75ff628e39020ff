using System;
using System.Collections.Generic;
using UnityEngine;
using iGUI;

/// <summary>
/// Popup list of text lines and buttons shown next to the element that opened it (item actions,
/// unlock conditions, friend actions). Fill it, call AutoSize, then SetPosition.
/// </summary>
public class iGUISmartPrefab_ActionSheet : PopupBase
{
    private const float _distanceBetweenElements = 4;
    private const float _contentPadding = 10;

    [HideInInspector]
    public iGUIContainer actionSheetContainer;
    [HideInInspector]
    public iGUIPanel actionSheetPanel;
    [HideInInspector]
    public iGUIContainer elementsContainer;
    [HideInInspector]
    public iGUIImage pointerLeft;
    [HideInInspector]
    public iGUIImage pointerRight;
    [HideInInspector]
    public iGUIImage pointerUp;
    [HideInInspector]
    public iGUIImage pointerDown;

    // Arrow sizes and offsets in unscaled units, as set on the prefab.
    public Vector2 topBottomArrowSize = new Vector2(26, 13);
    public float topBottomArrowXOffset = 10;
    public Vector2 leftRightArrowSize = new Vector2(13, 26);
    public float leftRightArrowYOffset = 10;

    /// <summary>
    /// Labels and buttons in the order they were added, top to bottom.
    /// </summary>
    private List<iGUIElement> m_elements = new List<iGUIElement>();

    protected override void BindComponents(out iGUIContainer popup,
                                           out iGUIImage pointerLeft,
                                           out iGUIImage pointerRight,
                                           out iGUIImage pointerUp,
                                           out iGUIImage pointerDown,
                                           out iGUIPanel panel,
                                           out Vector2 topBottomArrowSize,
                                           out float topBottomArrowXOffset,
                                           out Vector2 leftRightArrowSize,
                                           out float leftRightArrowYOffset)
    {
        popup = actionSheetContainer;
        pointerLeft = this.pointerLeft;
        pointerRight = this.pointerRight;
        pointerUp = this.pointerUp;
        pointerDown = this.pointerDown;
        panel = actionSheetPanel;
        topBottomArrowSize = this.topBottomArrowSize;
        topBottomArrowXOffset = this.topBottomArrowXOffset;
        leftRightArrowSize = this.leftRightArrowSize;
        leftRightArrowYOffset = this.leftRightArrowYOffset;
    }

    public void AddLabel(string text)
    {
        var label = SmartPrefab<iGUISmartPrefab_Label>.Create(elementsContainer);
        label.Script.SetLabel(text);
        m_elements.Add(label.GuiElement);
    }

    /// <summary>
    /// A disabled button is shown but passive, so it cannot be clicked.
    /// </summary>
    public void AddButton(string text, bool enabled, Action clickAction)
    {
        var button = SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(elementsContainer);
        button.Script.SetLabel(text);
        button.Script.SetClickAction(clickAction);
        AddButtonElement(button.GuiElement, enabled);
    }

    public void AddButton(string text, string amount, Currency currency, bool enabled, Action clickAction)
    {
        var button = SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(elementsContainer);
        button.Script.SetLabel(text, amount, currency);
        button.Script.SetClickAction(clickAction);
        AddButtonElement(button.GuiElement, enabled);
    }

    public void AddRedButton(string text, bool enabled, Action clickAction)
    {
        var button = SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject>.Create(elementsContainer);
        button.Script.SetLabel(text);
        button.Script.SetClickAction(clickAction);
        AddButtonElement(button.GuiElement, enabled);
    }

    private void AddButtonElement(iGUIElement element, bool enabled)
    {
        element.passive = !enabled;
        m_elements.Add(element);
    }

    /// <summary>
    /// Keeps the first count elements and removes the rest; 0 empties the sheet.
    /// </summary>
    public void SetElementsCount(int count)
    {
        while (m_elements.Count > count)
        {
            m_elements[m_elements.Count - 1].RemoveFromParent();
            m_elements.RemoveAt(m_elements.Count - 1);
        }
    }

    /// <summary>
    /// Stacks the elements top to bottom, centred, and sets the panel height to fit them.
    /// </summary>
    public void AutoSize()
    {
        float y = 0;
        foreach (var element in m_elements)
        {
            element.setX(0.5f);
            element.setY(y);
            y += element.rect.height + _distanceBetweenElements;
        }

        if (m_elements.Count > 0)
            y -= _distanceBetweenElements;
        elementsContainer.setHeight(y);
        actionSheetPanel.setHeight(y + 2 * _contentPadding);
    }
}
