/*
 * Keeps a static reference to the most recently awakened instance; getInstance returns null until
 * some Awake has run.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonCancelObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonCancelObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonCancelObject getInstance()
    {
        return instance;
    }
}
