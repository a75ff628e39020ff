/*
 * Keeps a static reference to the most recently awakened record cell, returned by getInstance.
 * Each later Awake overwrites it, and it is null until the first Awake.
 */
using iGUI;
using UnityEngine;

public class iGUISmartPrefab_RecordCellObject : SmartObjectBase
{
	[HideInInspector]
	public iGUIContainer recordCellContainer;
	[HideInInspector]
	public iGUILabel nameLabel;
	[HideInInspector]
	public iGUIImage placeImage;
	[HideInInspector]
	public iGUILabel placeLabel;
	[HideInInspector]
	public iGUILabel scoreLabel;
    private static iGUISmartPrefab_RecordCellObject instance; 
	void Awake()
    {
        instance = this;
    }

    public static iGUISmartPrefab_RecordCellObject getInstance()
    {
        return instance;
    }
}
