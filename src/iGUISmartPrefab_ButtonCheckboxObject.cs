/*
 * Records each awakened instance in a static field, so getInstance returns the last one, or null
 * before any Awake.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonCheckboxObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonCheckboxObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonCheckboxObject getInstance()
    {
        return instance;
    }
}
