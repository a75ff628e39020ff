/*
 * Awake stores this instance statically; getInstance returns the latest one, or null until an
 * Awake has run.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonQuestDownObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonQuestDownObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonQuestDownObject getInstance()
    {
        return instance;
    }
}
