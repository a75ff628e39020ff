/*
 * Start enables one loading image by the current screen width: image480 for widths of 480 or less
 * or exactly 960, and image1024 otherwise, for example at 800 or 1024.
 */
using UnityEngine;

public class iGUICode_managementBootstrap : MonoBehaviour
{
	[HideInInspector] public iGUI.iGUILabel label2;

	[HideInInspector] public iGUI.iGUIImage image1024;

	[HideInInspector] public iGUI.iGUIImage image480;

	[HideInInspector] public iGUI.iGUIRoot root1;

	private static iGUICode_managementBootstrap instance;

	private void Awake()
	{
		instance = this;
	}

	public static iGUICode_managementBootstrap getInstance()
	{
		return instance;
	}

	private void Start()
    {
        Resolution resolution = Screen.currentResolution;

        if (resolution.width <= 480 || Screen.currentResolution.width == 960)
		{
			image480.enabled = true;
		}
		else
		{
			image1024.enabled = true;
		}
	}

}
