using System;
using iGUI;

/// <summary>
/// A smart object the user clicks: the action set runs first, then Clicked.
/// </summary>
public interface IClickable
{
    event SmartObjectEventHandler Clicked;

    void SetClickAction(Action clickAction);
}
