/*
 * Each Awake stores its instance in a static field, and getInstance returns the latest one, or
 * null before any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonMessagesRedObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonMessagesRedObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonMessagesRedObject getInstance()
    {
        return instance;
    }
}
