/*
 * Awake records this instance in a static field, and getInstance hands back the latest one, or
 * null beforehand.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonToolsYellowObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonToolsYellowObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonToolsYellowObject getInstance()
    {
        return instance;
    }
}
