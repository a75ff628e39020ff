/*
 * Holds the container, button and label of a long button. getInstance returns the last instance
 * whose Awake ran, or null before that, and Start does nothing.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonLongObject : MonoBehaviour
{
    [HideInInspector]
    public iGUIContainer ButtonLongContainer;
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    static iGUISmartPrefab_ButtonLongObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_ButtonLongObject getInstance()
    {
        return instance;
    }

    // Use this for initialization
    public void Start()
    {
    }
}
