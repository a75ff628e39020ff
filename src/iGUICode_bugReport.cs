/*
 * Shows the crash screen. Start builds a message container on a new child container of root1 and
 * shows a throbber. It sends a log report unless the loaded profile is flagged as a cheater. It
 * then shows one alert whose only button quits the app. The throbber hides when the report call
 * succeeds or fails, or at once for a cheater.
 */
using System;
using UnityEngine;
using SocialFishing;
using SocialFishing.Common;
using IxleNor.Common;

public class iGUICode_bugReport : MonoBehaviour
{

	[HideInInspector] public iGUI.iGUIRoot root1;

	private static iGUICode_bugReport instance;

	private MessagesGUIContainer m_messages;

	private void Awake()
	{
		instance = this;
	}

	public static iGUICode_bugReport getInstance()
	{
		return instance;
	}

	private void Start()
	{
        var screen = ((iGUI.iGUIContainer) root1).addElement<iGUI.iGUIContainer>("DummyMainScreen");
        var dialogDisplay = new ActiveOnlyDialogDisplayImpl(screen);

        m_messages = new MessagesGUIContainer(dialogDisplay);
        m_messages.ShowThrobber();

        var hideThrobber = new Action(() => m_messages.HideThrobber());
		// IsInitialized is checked first, so GetProfile is reached only for a loaded profile;
		// without one, the report is sent as not_authorized.
		if (GameObjectGameSingleton<UserProfileManager>.GetInstance().IsInitialized() && GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().IsCheater)
		{
			hideThrobber.Invoke();
		}
		else
		{
			LogReport.SendReport(GameObjectGameSingleton<UserProfileManager>.GetInstance().IsInitialized() ? GameObjectGameSingleton<UserProfileManager>.GetInstance().GetUserID() : "not_authorized",
                subject => hideThrobber.Invoke(),
                error => hideThrobber.Invoke());
        }
        if (SocialFishing.SceneLoader.BugReportParams.ProblemType == BugReportSceneParams.KindOfProblem.USERNAME_COLLISION_EXCEPTION)
        {
            // The alert text depends on the problem type, but both alerts offer one quit button
            // that calls RestartApp.
            m_messages.ShowAlert(Localization.Translate("IDS_AUTH_NAMES_COLLISION"), new[] { Localization.Translate("IDS_QUIT") }, (i) => RestartApp());
        }
        else
        {
            m_messages.ShowAlert(Localization.Translate("IDS_CRASH_MESSAGE"),
                                    new []{Localization.Translate("IDS_QUIT")},
                                    (i)=> RestartApp());
        }
    }

    private void RestartApp()
    {
        // Shows the throbber again so the screen reads as busy while the app quits.
        m_messages.ShowThrobber();
        AndroidNativeApp.Shared().QuitApplication();
    }
}
