/*
 * A static reference holds whichever instance ran Awake last; getInstance returns it, or null
 * until then.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonToolsYellowRightObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonToolsYellowRightObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonToolsYellowRightObject getInstance()
    {
        return instance;
    }
}
