/*
 * Start picks the minigame loading image from the current screen width, with the same rule as the
 * management bootstrap; the other element fields are not read here.
 */
using UnityEngine;

public class iGUICode_minigameBootstrap : MonoBehaviour
{
    [HideInInspector]
    public iGUI.iGUIImage image1024;


    [HideInInspector]
    public iGUI.iGUIImage image480;


    [HideInInspector]
    public iGUI.iGUIContainer container1;


    [HideInInspector]
    public iGUI.iGUILabel label1;


    [HideInInspector]
    public iGUI.iGUIButton button1;


    [HideInInspector]
    public iGUI.iGUIPanel panel1;


    [HideInInspector]
    public iGUI.iGUIRoot root1;

    private static iGUICode_minigameBootstrap instance;

    private void Awake()
    {
        instance = this;
    }

    public static iGUICode_minigameBootstrap getInstance()
    {
        return instance;
    }

    private void Start()
    {
        Resolution resolution = Screen.currentResolution;

        // 960 falls in the small group, so 960 shows image480, while 1024 shows image1024.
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
