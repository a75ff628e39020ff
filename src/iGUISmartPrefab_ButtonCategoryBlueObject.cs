/*
 * Blue category button whose label text and click callbacks are set by callers. Awake stores the
 * instance statically and wraps Button, so AddCallback only works after Awake.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonCategoryBlueObject : MonoBehaviour
{
    [HideInInspector]
    public iGUILabel ButtonLabel;
    [HideInInspector]
    public iGUIButton Button;

    static iGUISmartPrefab_ButtonCategoryBlueObject instance;

    iGUIButtonActionWrapper m_buttonWrapper;


    // Use this for initialization
    void Awake()
    {
        instance = this;
        // The wrapper is built from whatever Button holds at Awake time; assigning Button later
        // does not rewrap it.
        m_buttonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(Button);
    }

    public static iGUISmartPrefab_ButtonCategoryBlueObject getInstance()
    {
        return instance;
    }

    // Use this for initialization
    public void Start()
    {
    }

    public void SetLabel(string text)
    {
        ButtonLabel.label.text = text;
    }

    public void AddCallback(iGUIEventCallback callback)
    {
        m_buttonWrapper.AddClickCallback(callback);
    }
}
