/*
 * Scene script that publishes itself through the static instance in Awake and calls
 * ScreenProperties.AdjustScreenScale in Start.
 */
using UnityEngine;
using iGUI;

public class iGUICode_01_LohNess : MonoBehaviour
{
	[HideInInspector]
	public iGUIContainer fishingScreen;
	public static iGUICode_01_LohNess instance;
	
	[HideInInspector]
	public iGUIRoot root1;

    public iGUICode_01_LohNess()
	{
	}
	
	void Awake ()
    {
		instance = this;
	}
	
	public static iGUICode_01_LohNess getInstance()
    {
		return instance;
	}

	public void Start ()
    {
		ScreenProperties.AdjustScreenScale();
	}
}
