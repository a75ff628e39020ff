/*
 * Awake saves this instance statically; getInstance returns the latest one saved, or null if none
 * has awakened.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonGuestObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonGuestObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonGuestObject getInstance()
    {
        return instance;
    }
}
