/*
 * Awake overwrites a shared static reference with this component, and getInstance yields it, or
 * null beforehand.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonFacebookObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonFacebookObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonFacebookObject getInstance()
    {
        return instance;
    }
}
