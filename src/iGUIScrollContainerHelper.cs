/*
 * Shows a list of models through a fixed set of view slots as a scrolling window, where
 * m_scrollPosition is the index of the model in the first slot. Each change of the position goes
 * through SetScrollPositionAndUpdateViews, which fills slots through the set callback, hides
 * unused trailing slots and updates the eight optional button callbacks. The scroll methods clamp
 * so the window stays inside the list: the position runs from 0 to count minus slots, or stays at
 * 0 when everything fits. Adding without redrawing, or sorting, leaves the slots stale until a
 * later call redraws them.
 */
using System.Collections.Generic;

using IxleNor;

public class iGUIScrollContainerHelper<TObjectModel, TObjectGuiView>
{
    /// <summary>
    /// View slots in on-screen order; their count is the page size that every scroll step uses.
    /// </summary>
    TObjectGuiView[] m_objectViews;
    /// <summary>
    /// Model list; the first constructor stores the caller's own list, which add, remove, clear and
    /// sort then change in place.
    /// </summary>
    List<TObjectModel> m_objects;

    /// <summary>
    /// Fills a slot from a model; it is required, since it is called without a null check.
    /// </summary>
    System.Action<TObjectModel, TObjectGuiView> m_setViewDataFunc;
    /// <summary>
    /// Called for slots beyond the end of a short list, also without a null check.
    /// </summary>
    System.Action<TObjectGuiView> m_hideViewDataFunc;

    /// <summary>
    /// Page button callbacks; any may be null because they are called only through the
    /// null-checking wrappers at the end of the class.
    /// </summary>
    System.Action<bool> m_changeScrollPageUpButtonVisibilityFunc;
    System.Action<bool> m_changeScrollPageDownButtonVisibilityFunc;
    System.Action<bool> m_changeScrollPageUpButtonPassiveFunc;
    System.Action<bool> m_changeScrollPageDownButtonPassiveFunc;

    /// <summary>
    /// Single-step button callbacks, set only by the longest constructor; otherwise they stay null
    /// and those buttons are never updated.
    /// </summary>
    System.Action<bool> m_changeScrollUpButtonVisibilityFunc;
    System.Action<bool> m_changeScrollDownButtonVisibilityFunc;
    System.Action<bool> m_changeScrollUpButtonPassiveFunc;
    System.Action<bool> m_changeScrollDownButtonPassiveFunc;

    /// <summary>
    /// Index of the model shown in the first slot; starts at 0.
    /// </summary>
    int m_scrollPosition;

    public iGUIScrollContainerHelper(TObjectGuiView[] objectViews, List<TObjectModel> objects,
        System.Action<TObjectModel, TObjectGuiView> setViewDataFunc,
        System.Action<TObjectGuiView> hideViewDataFunc,
        System.Action<bool> changeScrollPageUpButtonVisibilityFunc,
        System.Action<bool> changeScrollPageDownButtonVisibilityFunc,
        System.Action<bool> changeScrollPageUpButtonPassiveFunc,
        System.Action<bool> changeScrollPageDownButtonPassiveFunc)
    {
        m_objectViews = objectViews;
        m_objects = objects;
        m_setViewDataFunc = setViewDataFunc;
        m_hideViewDataFunc = hideViewDataFunc;
        m_changeScrollPageUpButtonVisibilityFunc = changeScrollPageUpButtonVisibilityFunc;
        m_changeScrollPageDownButtonVisibilityFunc = changeScrollPageDownButtonVisibilityFunc;
        m_changeScrollPageUpButtonPassiveFunc = changeScrollPageUpButtonPassiveFunc;
        m_changeScrollPageDownButtonPassiveFunc = changeScrollPageDownButtonPassiveFunc;

        // The position is still 0 here, so the first draw starts from the top and sets the initial
        // button states.
        SetScrollPositionAndUpdateViews(m_scrollPosition);
    }

    /// <summary>
    /// Starts with an empty list, so the first draw hides every slot and hides the page buttons.
    /// </summary>
    public iGUIScrollContainerHelper(TObjectGuiView[] objectViews,
        System.Action<TObjectModel, TObjectGuiView> setViewDataFunc,
        System.Action<TObjectGuiView> hideViewDataFunc,
        System.Action<bool> changeScrollPageUpButtonVisibilityFunc,
        System.Action<bool> changeScrollPageDownButtonVisibilityFunc,
        System.Action<bool> changeScrollPageUpButtonPassiveFunc,
        System.Action<bool> changeScrollPageDownButtonPassiveFunc)
    {
        m_objectViews = objectViews;
        m_objects = new List<TObjectModel>();
        m_setViewDataFunc = setViewDataFunc;
        m_hideViewDataFunc = hideViewDataFunc;
        m_changeScrollPageUpButtonVisibilityFunc = changeScrollPageUpButtonVisibilityFunc;
        m_changeScrollPageDownButtonVisibilityFunc = changeScrollPageDownButtonVisibilityFunc;
        m_changeScrollPageUpButtonPassiveFunc = changeScrollPageUpButtonPassiveFunc;
        m_changeScrollPageDownButtonPassiveFunc = changeScrollPageDownButtonPassiveFunc;

        SetScrollPositionAndUpdateViews(m_scrollPosition);
    }

    /// <summary>
    /// Adds the four single-step button callbacks to the page ones.
    /// </summary>
    public iGUIScrollContainerHelper(TObjectGuiView[] objectViews,
        System.Action<TObjectModel, TObjectGuiView> setViewDataFunc,
        System.Action<TObjectGuiView> hideViewDataFunc,
        System.Action<bool> changeScrollPageUpButtonVisibilityFunc,
        System.Action<bool> changeScrollPageDownButtonVisibilityFunc,
        System.Action<bool> changeScrollPageUpButtonPassiveFunc,
        System.Action<bool> changeScrollPageDownButtonPassiveFunc,

        System.Action<bool> changeScrollUpButtonVisibilityFunc,
        System.Action<bool> changeScrollDownButtonVisibilityFunc,
        System.Action<bool> changeScrollUpButtonPassiveFunc,
        System.Action<bool> changeScrollDownButtonPassiveFunc)
    {
        m_objectViews = objectViews;
        m_objects = new List<TObjectModel>();
        m_setViewDataFunc = setViewDataFunc;
        m_hideViewDataFunc = hideViewDataFunc;
        m_changeScrollPageUpButtonVisibilityFunc = changeScrollPageUpButtonVisibilityFunc;
        m_changeScrollPageDownButtonVisibilityFunc = changeScrollPageDownButtonVisibilityFunc;
        m_changeScrollPageUpButtonPassiveFunc = changeScrollPageUpButtonPassiveFunc;
        m_changeScrollPageDownButtonPassiveFunc = changeScrollPageDownButtonPassiveFunc;

        m_changeScrollUpButtonVisibilityFunc = changeScrollUpButtonVisibilityFunc;
        m_changeScrollDownButtonVisibilityFunc = changeScrollDownButtonVisibilityFunc;
        m_changeScrollUpButtonPassiveFunc = changeScrollUpButtonPassiveFunc;
        m_changeScrollDownButtonPassiveFunc = changeScrollDownButtonPassiveFunc;

        SetScrollPositionAndUpdateViews(m_scrollPosition);
    }


    /// <summary>
    /// Moves the window one model toward the top, stopping at 0.
    /// </summary>
    public void ScrollUp()
    {
        if (m_scrollPosition < 1)
        {
            SetScrollPositionAndUpdateViews(0);
        }
        else
        {
            SetScrollPositionAndUpdateViews(m_scrollPosition - 1);
        }
    }

    /// <summary>
    /// Moves back a full page, or to 0 when less than a page lies above. With 4 slots, position 6
    /// goes to 2 and position 3 goes to 0.
    /// </summary>
    public void ScrollPageUp()
    {
        if (m_scrollPosition < m_objectViews.Length)
        {
            SetScrollPositionAndUpdateViews(0);
        }
        else
        {
            SetScrollPositionAndUpdateViews(m_scrollPosition - m_objectViews.Length);
        }
    }

    /// <summary>
    /// With 10 models and 4 slots the last position is 6; from 5 one step reaches 6, and from 6 the
    /// position stays.
    /// </summary>
    public void ScrollDown()
    {
        // Clamps to the last full page. If every model fits, the position stays at 0.
        if (m_scrollPosition >= m_objects.Count - m_objectViews.Length)
        {
            SetScrollPositionAndUpdateViews(System.Math.Max(0, m_objects.Count - m_objectViews.Length));
        }
        else
        {
            SetScrollPositionAndUpdateViews(m_scrollPosition + 1);
        }
    }

    /// <summary>
    /// Moves forward a page unless that would pass the last full page, where it clamps. With 10
    /// models and 4 slots, 0 goes to 4, and 4 goes to 6 because 8 would exceed 6.
    /// </summary>
    public void ScrollPageDown()
    {
        if (m_scrollPosition + m_objectViews.Length > m_objects.Count - m_objectViews.Length)
        {
            SetScrollPositionAndUpdateViews(System.Math.Max(0, m_objects.Count - m_objectViews.Length));
        }
        else
        {
            SetScrollPositionAndUpdateViews(m_scrollPosition + m_objectViews.Length);
        }
    }

    /// <summary>
    /// With 10 models and 4 slots, model 8 scrolls to 6 and model 3 scrolls to 3.
    /// </summary>
    public void ScrollTo(TObjectModel model)
    {
        int objectIndex = m_objects.IndexOf(model);
        Debug.Assert(objectIndex != -1, "object is not found to scroll");

        // A model on the last page would leave empty slots, so the view scrolls only to the last
        // full page. When every model fits, the target is 0.
        if (objectIndex > m_objects.Count - m_objectViews.Length)
        {
            SetScrollPositionAndUpdateViews(System.Math.Max(0, m_objects.Count - m_objectViews.Length));
        }
        else
        {
            SetScrollPositionAndUpdateViews(objectIndex);
        }
    }

    /// <summary>
    /// Finds the model with IndexOf, so with duplicates the first equal entry is removed.
    /// </summary>
    public void RemoveElement(TObjectModel model)
    {
        int objectIndex = m_objects.IndexOf(model);
        Debug.Assert(objectIndex != -1, "object is not found to remove");

        RemoveElement(objectIndex);
    }

    /// <summary>
    /// Redraws only this model's slot, and only when the model lies inside the visible window.
    /// </summary>
    public void UpdateView(TObjectModel model)
    {
        int objectIndex = m_objects.IndexOf(model);
        Debug.Assert(objectIndex != -1, "object is not found to update");

        UpdateView(objectIndex);
    }

    /// <summary>
    /// Appends without touching slots or buttons; they stay as they were until a later call
    /// redraws.
    /// </summary>
    public void AddElementWithoutRedrawing(TObjectModel newElement)
    {
        m_objects.Add(newElement);
    }

    /// <summary>
    /// Appends and redraws at the current position, which stays valid because the list only grew.
    /// </summary>
    public void AddElement(TObjectModel newElement)
    {
        m_objects.Add(newElement);
        SetScrollPositionAndUpdateViews(m_scrollPosition);
    }

    /// <summary>
    /// Replaces all models and returns to the top; the array's items are copied into the list, so
    /// later changes to the array are not seen.
    /// </summary>
    public void SetElements(TObjectModel[] newElements)
    {
        m_objects.Clear();
        m_objects.AddRange(newElements);
        SetScrollPositionAndUpdateViews(0);
    }

    /// <summary>
    /// Swaps in new slots and redraws from the top, because the old position may lie beyond the new
    /// last full page.
    /// </summary>
    public void UpdateObjectViews(TObjectGuiView[] objectViews)
    {
        m_objectViews = objectViews;
        SetScrollPositionAndUpdateViews(0);
    }

    /// <summary>
    /// Sorts in place without redrawing; the comparer returns a negative value when x should come
    /// first.
    /// </summary>
    public void SortObjects(System.Func<TObjectModel, TObjectModel, int> comparer)
    {
        m_objects.Sort(delegate(TObjectModel x, TObjectModel y)
        {
            return comparer(x, y);
        });
    }

    /// <summary>
    /// Pulls the window back when it would run past the end. With 4 slots, removing one of 10
    /// models at position 6 leaves 9 models with a last position of 5, so it moves to 5; when 4 or
    /// fewer remain it returns to 0.
    /// </summary>
    private void RemoveElement(int index)
    {
        m_objects.RemoveAt(index);

        if (m_objects.Count > m_objectViews.Length)
        {
            if (m_scrollPosition > m_objects.Count - m_objectViews.Length)
            {
                SetScrollPositionAndUpdateViews(m_scrollPosition - 1);
            }
        }
        else
        {
            if (m_scrollPosition != 0)
            {
                SetScrollPositionAndUpdateViews(0);
            }
        }

        // Redraws at the possibly adjusted position, so the slots show the shorter list even when
        // the position did not change.
        SetScrollPositionAndUpdateViews(m_scrollPosition);
    }

    /// <summary>
    /// The slot index is the model index minus the position; at position 6, model 8 is drawn in
    /// slot 2.
    /// </summary>
    private void UpdateView(int index)
    {
        if (index >= m_scrollPosition && index < m_scrollPosition + m_objectViews.Length)
        {
            m_setViewDataFunc(m_objects[index], m_objectViews[index - m_scrollPosition]);
        }
    }

    private void ScrollTo(int scrollPosition)
    {
        SetScrollPositionAndUpdateViews(scrollPosition);
    }

    private void SetScrollPositionAndUpdateViews(int scrollPosition)
    {
        // Asserts the position rule: 0 when all models fit, otherwise from 0 to count minus slots.
        Debug.Assert(scrollPosition >= 0 &&
            ((m_objects.Count <= m_objectViews.Length && scrollPosition == 0) ||
            (m_objects.Count > m_objectViews.Length && scrollPosition <= m_objects.Count - m_objectViews.Length)),
            "Invalid new scroll position: " + scrollPosition + "/views: " + m_objectViews.Length + "/objects: " + m_objects.Count);

        m_scrollPosition = scrollPosition;

        // Fills slots from the window and stops when the list runs out, so with 2 models and 4
        // slots only slots 0 and 1 are set.
        for (int i = 0; i < m_objectViews.Length && (i + m_scrollPosition < m_objects.Count); ++i)
        {
            m_setViewDataFunc(m_objects[i + m_scrollPosition], m_objectViews[i]);
        }

        // Hides slots past the model count. This loop runs only when the list is shorter than the
        // slots, and then the two loops together cover every slot.
        for (int i = m_objects.Count; i < m_objectViews.Length; ++i)
        {
            m_hideViewDataFunc(m_objectViews[i]);
        }

        UpdateScrollButtonsVisibility();
    }

    /// <summary>
    /// All buttons are hidden when everything fits. Otherwise all are shown and the ones pointing
    /// past an end are made passive: at 0 the up buttons, and at the last full page the down
    /// buttons.
    /// </summary>
    private void UpdateScrollButtonsVisibility()
    {
        if (m_objects.Count <= m_objectViews.Length)
        {
            OnChangeScrollPageUpButtonVisibilityFunc(false);
            OnChangeScrollPageDownButtonVisibilityFunc(false);
            OnChangeScrollUpButtonVisibilityFunc(false);
            OnChangeScrollDownButtonVisibilityFunc(false);
        }
        else
        {
            OnChangeScrollPageUpButtonVisibilityFunc(true);
            OnChangeScrollPageDownButtonVisibilityFunc(true);
            OnChangeScrollUpButtonVisibilityFunc(true);
            OnChangeScrollDownButtonVisibilityFunc(true);

            if (m_scrollPosition == 0)
            {
                OnChangeScrollPageUpButtonPassiveFunc(true);
                OnChangeScrollPageDownButtonPassiveFunc(false);
                OnChangeScrollUpButtonPassiveFunc(true);
                OnChangeScrollDownButtonPassiveFunc(false);
            }
            else if (m_scrollPosition >= m_objects.Count - m_objectViews.Length)
            {
                OnChangeScrollPageUpButtonPassiveFunc(false);
                OnChangeScrollPageDownButtonPassiveFunc(true);
                OnChangeScrollUpButtonPassiveFunc(false);
                OnChangeScrollDownButtonPassiveFunc(true);
            }
            else
            {
                OnChangeScrollPageUpButtonPassiveFunc(false);
                OnChangeScrollPageDownButtonPassiveFunc(false);
                OnChangeScrollUpButtonPassiveFunc(false);
                OnChangeScrollDownButtonPassiveFunc(false);
            }
        }
    }

    /// <summary>
    /// Each wrapper forwards the value only when its callback was supplied, so constructors may
    /// leave any of them null.
    /// </summary>
    void OnChangeScrollPageUpButtonVisibilityFunc(bool val)
    {
        if (m_changeScrollPageUpButtonVisibilityFunc != null)
        {
            m_changeScrollPageUpButtonVisibilityFunc(val);
        }
    }

    void OnChangeScrollPageDownButtonVisibilityFunc(bool val)
    {
        if (m_changeScrollPageDownButtonVisibilityFunc != null)
        {
            m_changeScrollPageDownButtonVisibilityFunc(val);
        }
    }

    void OnChangeScrollPageUpButtonPassiveFunc(bool val)
    {
        if (m_changeScrollPageUpButtonPassiveFunc != null)
        {
            m_changeScrollPageUpButtonPassiveFunc(val);
        }
    }

    void OnChangeScrollPageDownButtonPassiveFunc(bool val)
    {
        if (m_changeScrollPageDownButtonPassiveFunc != null)
        {
            m_changeScrollPageDownButtonPassiveFunc(val);
        }
    }

    void OnChangeScrollUpButtonVisibilityFunc(bool val)
    {
        if (m_changeScrollUpButtonVisibilityFunc != null)
        {
            m_changeScrollUpButtonVisibilityFunc(val);
        }
    }

    void OnChangeScrollDownButtonVisibilityFunc(bool val)
    {
        if (m_changeScrollDownButtonVisibilityFunc != null)
        {
            m_changeScrollDownButtonVisibilityFunc(val);
        }
    }

    void OnChangeScrollUpButtonPassiveFunc(bool val)
    {
        if (m_changeScrollUpButtonPassiveFunc != null)
        {
            m_changeScrollUpButtonPassiveFunc(val);
        }
    }

    void OnChangeScrollDownButtonPassiveFunc(bool val)
    {
        if (m_changeScrollDownButtonPassiveFunc != null)
        {
            m_changeScrollDownButtonPassiveFunc(val);
        }
    }
}
