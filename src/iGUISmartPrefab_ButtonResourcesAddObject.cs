/*
 * A static field keeps the most recently awakened instance, which getInstance returns, or null
 * before any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonResourcesAddObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonResourcesAddObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonResourcesAddObject getInstance()
    {
        return instance;
    }
}
