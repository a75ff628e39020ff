/*
 * The static field holds whichever instance ran Awake last; getInstance returns it, or null until
 * an instance has awakened.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonPopupGreenObjectPrefab : MonoBehaviour
{
    static iGUISmartPrefab_ButtonPopupGreenObjectPrefab instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonPopupGreenObjectPrefab getInstance()
    {
        return instance;
    }
}
