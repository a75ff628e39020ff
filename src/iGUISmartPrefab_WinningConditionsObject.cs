/*
 * Holds references to a winning-condition row's container, label and mark icon. It exposes the
 * most recently awakened instance through a static getter.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_WinningConditionsObject : MonoBehaviour
{
  
    #region SmartPrefab code	
    [HideInInspector]
    public iGUIContainer winningConditionsContainers;
    [HideInInspector]
    public iGUILabel conditionLabel;
    [HideInInspector]
    public iGUIImage markIconImage;
    #endregion

    /// <summary>
    /// Each Awake overwrites this, so with several instances only the last awakened one is
    /// returned. It is null before any Awake runs.
    /// </summary>
    static iGUISmartPrefab_WinningConditionsObject instance;

    public static iGUISmartPrefab_WinningConditionsObject getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;        
    }

    public void Start()
    {	
        
    }
}
