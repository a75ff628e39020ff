/*
 * Static accessor: Awake stores this instance, and getInstance returns the latest one, or null
 * before any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonToolsBlueLeftObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonToolsBlueLeftObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonToolsBlueLeftObject getInstance()
    {
        return instance;
    }
}
