/*
 * Start scales the screen and builds one message container that shows its dialogs on authScreen.
 * It then gives that container to AuthorizationGUIDirector, both inside the new
 * AuthorizationGUIContainer and as MessagesContainer.
 */
using iGUI;
using UnityEngine;
using SocialFishing;
using SocialFishing.Common;
using SocialFishing.Authorization;

public class iGUICode_login : MonoBehaviour
{
    [HideInInspector] public iGUI.iGUIImage image1;

    [HideInInspector] public iGUI.iGUIContainer authScreen;

    [HideInInspector] public iGUI.iGUIRoot root1;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUICode_login));
    
	public void Start()
	{
        LOG.Debug("Login screen.");

        ScreenProperties.AdjustScreenScale();

        var dialogDisplay = new ActiveOnlyDialogDisplayImpl(authScreen);
        var msgCont = new MessagesGUIContainer(dialogDisplay);
        // One message container serves both, so the throbber has one state.
        AuthorizationGUIDirector.GUIContainer = new AuthorizationGUIContainer(root1, authScreen, msgCont);
        AuthorizationGUIDirector.MessagesContainer = msgCont;
	}
}
