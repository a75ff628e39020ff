/*
 * getInstance yields the most recently awakened instance, or null if no Awake has run yet.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonToolsYellowLeftObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonToolsYellowLeftObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonToolsYellowLeftObject getInstance()
    {
        return instance;
    }
}
