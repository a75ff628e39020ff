using UnityEngine;
using iGUI;

[AddComponentMenu("Smart/Popup/MessageCellObject")]
public class iGUISmartPrefab_MessageCellObject : MonoBehaviour
{
    [HideInInspector]
    public iGUIPanel messageCell;
    [HideInInspector]
    public iGUIButton AcceptButton;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIImage itemIconImage;
    [HideInInspector]
    public iGUIImage senderPortraitImage;
    [HideInInspector]
    public iGUILabel requestLabel;

    private static iGUISmartPrefab_MessageCellObject instance;

    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_MessageCellObject getInstance()
    {
        return instance;
    }

    /// <summary>
    /// No click handlers are wired here, so the buttons do nothing from this script.
    /// </summary>
    public void Start()
    {
    }
}
