/*
 * Popup panel whose most recently awakened instance is kept in a static field for getInstance; on
 * Start it routes clicks of newRecordButton to OnCrossButtonClick.
 */
using UnityEngine;

public class iGUISmartPrefab_NewRecordSharePopup : MonoBehaviour {

    [HideInInspector]
    public iGUI.iGUIPanel newRecordSharePopup;

    [HideInInspector]
    public iGUI.iGUIButton newRecordButton;

    [HideInInspector]
    public iGUI.iGUIButton newRecordShareButton;

    [HideInInspector]
    public iGUI.iGUILabel newRecordPointsLabel;

    [HideInInspector]
    public iGUI.iGUILabel newRecordOwnerLabel;

    [HideInInspector]
    public iGUI.iGUIContainer newRecordBuildingGizmo;
    
    /// <summary>
    /// Each Awake overwrites this field, so with several instances getInstance returns the last one
    /// awakened, and null before any has awakened.
    /// </summary>
    static iGUISmartPrefab_NewRecordSharePopup instance;
    
    //Called when awake is called on the container.
    void Awake() {
        //We want static access to it for use with our objects.
        instance = this;
    }
    
    public static iGUISmartPrefab_NewRecordSharePopup getInstance() {
        return instance;
    }
    
    public void Start () {
        iGUIButtonActionWrapper.WrapButtonClickCallback(newRecordButton, OnCrossButtonClick);
    }

    public void OnCrossButtonClick(iGUI.iGUIElement caller)
    {
    }
 }
