/*
 * Holds references to the parts of a lake add-fish cell and has no logic of its own. It derives
 * from MonoBehaviour rather than SmartObjectBase, so it has no Init. Awake stores the component in
 * a static field for getInstance, so that field holds the most recently awakened cell. Start is
 * empty.
 */
using UnityEngine;
using iGUI;

#pragma warning disable 114


public class iGUISmartPrefab_LakeAddFishCellObject : MonoBehaviour
{        
    //
    //Prefab body
    //
    [HideInInspector]
    public iGUIContainer lakeAddFishCell; //iGUIContainer
    [HideInInspector]
    public iGUIImage fishIcon; //iGUIImage
    [HideInInspector]
    public iGUILabel fishNameLabel; //iGUILabel
    [HideInInspector]
    public iGUIImage fishSpecieIconImage; //iGUIImage
    [HideInInspector]
    public iGUIContainer removeButtonGizmo; //iGUIContainer

    private static iGUISmartPrefab_LakeAddFishCellObject instance; 

    void Awake() 
    { 
        instance = this; 
    } 
              
    public static iGUISmartPrefab_LakeAddFishCellObject getInstance() 
    { 
        return instance; 
    } 

    public void Start() 
    { 
    } 
}
