/*
 * Holds references to a lake fish cell's images, labels and gizmo containers and has no logic of
 * its own. It derives from MonoBehaviour, so it has no Init. Awake saves the component in a static
 * field that getInstance returns, so with many cells that field holds the last one awakened and is
 * null before any Awake. Start is empty.
 */
using UnityEngine;
using iGUI;

#pragma warning disable 114


public class iGUISmartPrefab_LakeFishCellObject : MonoBehaviour
{        
    //
    //Prefab body
    //
    [HideInInspector]
    public iGUIContainer lakeFishCell; //iGUIContainer
    [HideInInspector]
    public iGUIImage fishIcon; //iGUIImage
    [HideInInspector]
    public iGUIImage fishSpecieIconImage; //iGUIImage
    [HideInInspector]
    public iGUILabel fishNameLabel; //iGUILabel
    [HideInInspector]
    public iGUILabel fishQuantityLabel; //iGUILabel
    [HideInInspector]
    public iGUILabel fishQuantityLevelLabel; //iGUILabel
    [HideInInspector]
    public iGUIContainer questCompleteRewardGizmo; //iGUIContainer
    [HideInInspector]
    public iGUIContainer removeButtonGizmo; //iGUIContainer
    [HideInInspector]
    public iGUIContainer riseGizmo; //iGUIContainer

    private static iGUISmartPrefab_LakeFishCellObject instance; 

    void Awake() 
    { 
        instance = this; 
    } 
              
    public static iGUISmartPrefab_LakeFishCellObject getInstance() 
    { 
        return instance; 
    } 

    public void Start() 
    { 
    } 
}
