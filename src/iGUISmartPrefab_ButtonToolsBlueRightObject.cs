/*
 * Each instance writes itself to the static field in Awake; getInstance returns the last writer,
 * or null.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonToolsBlueRightObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonToolsBlueRightObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonToolsBlueRightObject getInstance()
    {
        return instance;
    }
}
