/*
 * getInstance returns the instance whose Awake ran most recently, or null before any has run.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonQuestUpObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonQuestUpObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonQuestUpObject getInstance()
    {
        return instance;
    }
}
