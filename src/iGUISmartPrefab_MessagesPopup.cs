using UnityEngine;
using iGUI;

[AddComponentMenu("Smart/Popup/MessagesPopup")]
public class iGUISmartPrefab_MessagesPopup : MonoBehaviour
{
    [HideInInspector]
    public iGUIButton messagesCrossButton;
    [HideInInspector]
    public iGUIContainer messagesPopup;
    [HideInInspector]
    public iGUIScrollView messagesSV;

    private static iGUISmartPrefab_MessagesPopup instance;

    void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_MessagesPopup getInstance()
    {
        return instance;
    }

    public void Start()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(messagesCrossButton, OnCrossButtonClick);
    }

    /// <summary>
    /// The close click is handled here but does nothing.
    /// </summary>
    public void OnCrossButtonClick(iGUIElement caller)
    {
    }
}
