/*
 * Start is a coroutine. It shows a loading image and waits a frame, then creates the management
 * screen prefab (a small variant on small-screen devices) with order -1. It waits two more frames,
 * then removes the loading images.
 */
using UnityEngine;
using System.Collections;
using iGUI;

public class iGUICode_management : MonoBehaviour
{

    [HideInInspector]
    public iGUI.iGUIImage blackBack;


    [HideInInspector]
    public iGUI.iGUIImage image1024;


    [HideInInspector]
    public iGUI.iGUIImage image480;


    private static iGUICode_management instance;

	private void Awake()
	{
		instance = this;
	}	
	
	public static iGUICode_management getInstance()
	{
		return instance;
	}

    private IEnumerator Start()
    {
        ScreenProperties.AdjustScreenScale();
        ShowLoadingImage();

        // Waiting one frame lets the loading image draw before the prefab is created.
        yield return null;

        SmartPrefab<iGUISmartPrefab_ManagementScreen> screen;
        
        if (ScreenProperties.isDeviceHasSmallScreen())
        {
            screen = SmartPrefab<iGUISmartPrefab_ManagementScreen>.Create(iGUIRoot.instance, "iGUISmartPrefab_SmallManagementScreen");
        }
        else
        {
            screen = SmartPrefab<iGUISmartPrefab_ManagementScreen>.Create(iGUIRoot.instance);
        }
        screen.GuiElement.order = -1;

        yield return null;
        yield return null;

        HideLoadingImage();
    }

    public void ShowLoadingImage()
    {
        this.blackBack.enabled = true;

        Resolution resolution = Screen.currentResolution;

        // Widths up to 480, and exactly 960, use image480; for example, 800 or 1024 get image1024.
        if (resolution.width <= 480 || Screen.currentResolution.width == 960)
        {
            this.image480.enabled = true;
        }
        else
        {
            this.image1024.enabled = true;
        }
    }

    public void HideLoadingImage()
    {
        this.image480.RemoveFromParent();
        this.image1024.RemoveFromParent();
        this.blackBack.RemoveFromParent();
    }
} 
