/*
 * Awake overwrites the static reference with this instance; getInstance returns it, or null
 * beforehand.
 */
using UnityEngine;

public class iGUISmartPrefab_ButtonSaleObject : MonoBehaviour
{
    static iGUISmartPrefab_ButtonSaleObject instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    public static iGUISmartPrefab_ButtonSaleObject getInstance()
    {
        return instance;
    }
}
