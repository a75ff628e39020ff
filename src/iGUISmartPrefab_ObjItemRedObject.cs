using UnityEngine;
using iGUI;

/// <summary>
/// Only the most recently awoken instance is reachable through getInstance; it stays null until an
/// Awake has run.
/// </summary>
public class iGUISmartPrefab_ObjItemRedObject : MonoBehaviour
{
    static iGUISmartPrefab_ObjItemRedObject instance;

    //Called when awake is called on the container.
    void Awake()
    {
        //We want static access to it for use with our objects.
        instance = this;
    }

    public static iGUISmartPrefab_ObjItemRedObject getInstance()
    {
        return instance;
    }
}
