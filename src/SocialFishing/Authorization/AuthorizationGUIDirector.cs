/*
 * Static holder that forwards authorization screen requests to a GUI container assigned from
 * outside. GUIContainer must be set before ShowLoginScreen, ShowNeedFBLoginForFriendshipAlert,
 * ShowThrobber or HideThrobber is called, because each calls the container directly.
 * ShowLoadingScreen only writes a debug log line. LogicDirector and MessagesContainer are plain
 * stored references that no method here reads.
 */
namespace SocialFishing.Authorization
{
    public static class AuthorizationGUIDirector
    {
        /// <summary>
        /// These static fields live for the whole process and are shared by every caller; the
        /// properties below overwrite them with no checks.
        /// </summary>
        static iGUI.AuthorizationGUIContainer m_GUIContainer;
        static SocialFishing.Common.MessagesGUIContainer m_messagesGUIContainer;
        static global::AuthorizationLogicDirector m_logicDirector;

        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(AuthorizationGUIDirector));

        #region Public mebers
        public static iGUI.AuthorizationGUIContainer GUIContainer {
            get {
                return m_GUIContainer;
            }
            set {
                m_GUIContainer = value;
            }
        }

        public static global::AuthorizationLogicDirector LogicDirector {
            get {
                return m_logicDirector;
            }
            set {
                m_logicDirector = value;
            }
        }

        public static SocialFishing.Common.MessagesGUIContainer MessagesContainer {
            get {
                return m_messagesGUIContainer;
            }
            set {
                m_messagesGUIContainer = value;
            }
        }
        #endregion

        #region iGUI
        public static void ShowLoadingScreen()
        {
            LOG.Debug("ShowLoadingScreen");
        }

        /// <summary>
        /// Both callbacks go to the container unchanged, so which one runs is up to the login
        /// screen.
        /// </summary>
        public static void ShowLoginScreen(System.Action facebookLoginCallback, System.Action guestLoginCallback)
        {
            m_GUIContainer.SwitchToLoginScreen(facebookLoginCallback, guestLoginCallback);
        }

        public static void ShowNeedFBLoginForFriendshipAlert(System.Action repeatCallback, System.Action cancelCallback)
        {
            m_GUIContainer.ShowNeedFBLoginForFriendshipAlert(repeatCallback, cancelCallback);
        }

        /// <summary>
        /// Show and hide are both logged so unmatched pairs show up in the debug log.
        /// </summary>
        public static void ShowThrobber() {
            LOG.Debug("ShowThrobber");
            m_GUIContainer.ShowThrobber();
        }

        public static void HideThrobber() {
            LOG.Debug("HideThrobber");
            m_GUIContainer.HideThrobber();
        }
        #endregion
    }
}
