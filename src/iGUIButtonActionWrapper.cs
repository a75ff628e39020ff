using System;
using System.Collections.Generic;
using iGUI;

/// <summary>
/// The one click dispatcher of a button (or of any element taking clicks): it is installed as the button's clickCallback the first
/// time the button is wrapped and runs its callbacks in the order they were added. Wrapping the
/// button again gives the same dispatcher, so a wrap adds a callback and never drops one.
/// </summary>
public class iGUIButtonActionWrapper
{
    private readonly List<iGUIEventCallback> m_callbacks = new List<iGUIEventCallback>();

    private iGUIButtonActionWrapper()
    {
    }

    #region Static

    /// <summary>
    /// The button's dispatcher, installed now if the button has none; a callback the button had
    /// before stays the first one.
    /// </summary>
    public static iGUIButtonActionWrapper WrapButtonClickCallback(iGUIElement button)
    {
        iGUIEventCallback current = button.clickCallback;
        iGUIButtonActionWrapper wrapper = current != null ? current.Target as iGUIButtonActionWrapper : null;
        if (wrapper == null)
        {
            wrapper = new iGUIButtonActionWrapper();
            if (current != null)
                wrapper.m_callbacks.Add(current);
            button.clickCallback = wrapper.button_Click;
        }
        return wrapper;
    }

    public static iGUIButtonActionWrapper WrapButtonClickCallback(iGUIElement button, iGUIEventCallback callback)
    {
        iGUIButtonActionWrapper wrapper = WrapButtonClickCallback(button);
        wrapper.AddClickCallback(callback);
        return wrapper;
    }

    #endregion

    public void AddClickCallback(iGUIEventCallback callback)
    {
        if (callback != null)
            m_callbacks.Add(callback);
    }

    public void AddClickCallback(Action callback)
    {
        if (callback != null)
            m_callbacks.Add(caller => callback());
    }

    /// <summary>
    /// Replaces every callback of the button with this one; null leaves the button doing nothing.
    /// </summary>
    public void SetClickCallback(iGUIEventCallback callback)
    {
        m_callbacks.Clear();
        AddClickCallback(callback);
    }

    public void SetClickCallback(Action callback)
    {
        m_callbacks.Clear();
        AddClickCallback(callback);
    }

    /// <summary>
    /// Runs over a copy, so a callback that adds or replaces callbacks changes the next click only.
    /// </summary>
    private void button_Click(iGUIElement caller)
    {
        foreach (iGUIEventCallback callback in m_callbacks.ToArray())
            callback(caller);
    }
}
