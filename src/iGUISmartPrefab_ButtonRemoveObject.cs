/*
 * Holds a remove button's container, label and button. getInstance returns the last instance whose
 * Awake ran, or null before that, and Start is empty.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonRemoveObject : MonoBehaviour
{
    [HideInInspector]
    public iGUIContainer buttonRemoveContainer;
    [HideInInspector]
    public iGUILabel ButtonLabel;
    [HideInInspector]
    public iGUIButton Button;

    static iGUISmartPrefab_ButtonRemoveObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_ButtonRemoveObject getInstance()
    {
        return instance;
    }

    // Use this for initialization
    public void Start()
    {
    }
}
