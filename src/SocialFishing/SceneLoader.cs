/*
 * Switches Unity scenes and stores each scene's launch parameters in static properties. The caller
 * sets the parameters before the load call, so the next scene can read them as it starts. The
 * management and minigame loads pause resource object loading first; the login load does not. Once
 * the bug report screen is requested, a shared flag makes every later load request, the bug report
 * one included, return without doing anything.
 */
using UnityEngine;

using Minigame;
using SocialFishing.Resources;
using SocialFishing.UserProfile;

namespace SocialFishing
{
    public class SceneLoader
    {
        // ==============================================================

        public class ManagementSceneParams
        {
            /// <summary>
            /// A null friend profile means the player's own management scene. A non-null one means
            /// visiting that friend.
            /// </summary>
            public ManagementSceneParams(UPUser friendProfile)
            {
                FriendProfile = friendProfile;
            }

            public UPUser FriendProfile
            {
                get;
                private set;
            }
        }

        // ==============================================================

        private static bool m_preventFutureSceneLoading = false;

        // ==============================================================

        public static ManagementSceneParams ManagementParams
        {
            get;
            private set;
        }

        // ==============================================================

        public static void LoadManagementScene(ManagementSceneParams loadParams)
        {
            // This is set once the bug report screen is requested. Nothing shown here resets it,
            // so all later loads are ignored.
            if (m_preventFutureSceneLoading)
            {
                return;
            }

            // Resource object loading is paused before the scene change starts.
            ResourceManager.Instance.PauseObjectsLoadingForSceneLoading();

            // параметры надо записать до вызова загрузки, потому что уже можно будет сразу стартовать
            ManagementParams = loadParams;

            Application.LoadLevel("managementBootstrap");
        }

        public static void LoadManagementSceneOwnerMode()
        {
            UPUser ownUser = UserProfileManager.GetInstance().GetProfile();
            // The own profile is only asserted to exist. It is not passed on, since a null friend
            // already selects owner mode.
            IxleNor.Debug.Assert(ownUser != null, "User profile is not set");

            ManagementSceneParams Params = new ManagementSceneParams(null);
            LoadManagementScene(Params);
        }

        public static void LoadManagementSceneVisitorMode(UPUser friendToVisit)
        {
            UPUser ownUser = UserProfileManager.GetInstance().GetProfile();
            IxleNor.Debug.Assert(ownUser != null, "User profile is not set");

            // Visitor mode carries the friend's profile to the management scene through
            // ManagementParams.
            ManagementSceneParams Params = new ManagementSceneParams(friendToVisit);
            LoadManagementScene(Params);
        }

        // ==============================================================

        public static MiniGameParams GameParams
        {
            get
            {
                return m_gameParams;
            }
        }

        private static MiniGameParams m_gameParams = null;

        /// <summary>
        /// Stores the minigame parameters for GameParams, then loads the minigame bootstrap scene.
        /// </summary>
        public static void LaunchMiniGame(MiniGameParams gameParams)
        {
            if (m_preventFutureSceneLoading)
            {
                return;
            }

            ResourceManager.Instance.PauseObjectsLoadingForSceneLoading();

            m_gameParams = gameParams;
            Application.LoadLevel("minigameBootstrap");
        }

        // ==============================================================

        public class LoginSceneParams
        {
            /// <summary>
            /// By default a missing internet connection is not reported on the login screen.
            /// </summary>
            public LoginSceneParams()
            {
                ReportMissingInternet = false;
            }
            public bool ReportMissingInternet { get; set; }
        }

        public static LoginSceneParams LoginParams
        {
            get;
            private set;
        }

        /// <summary>
        /// The login load skips the resource-loading pause that the other loaders do.
        /// </summary>
        public static void LoadLoginLevel(LoginSceneParams Params)
        {
            if (m_preventFutureSceneLoading)
            {
                return;
            }

            LoginParams = Params;
            Application.LoadLevel("login");
        }
        
        // ==============================================================

        public static BugReportSceneParams BugReportParams
        {
            get
            {
                return m_bugReportParams;
            }
        }

        private static BugReportSceneParams m_bugReportParams = null;

        public static void ShowBugReportScreen(BugReportSceneParams bugReportSceneParams)
        {
            if (m_preventFutureSceneLoading)
            {
                return;
            }

            // The flag is set before loading, so no other scene change can replace the bug report
            // screen.
            m_preventFutureSceneLoading = true;
            m_bugReportParams = bugReportSceneParams;
            Application.LoadLevel("bugReport");
        }

        // ==============================================================
    }
}
