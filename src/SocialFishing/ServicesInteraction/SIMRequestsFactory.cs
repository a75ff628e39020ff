/*
 * Builds request routine objects for the service layer. Callers get the one shared factory from
 * GetInstance, then call CreateRequest with a RequestType and a Hashtable of arguments. The
 * factory picks the routine class for that type and returns a new ISIMRoutine each call. Some
 * routines receive the Hashtable and some are built without it. A type value with no case is
 * logged as an error and yields null.
 */
using System.Collections;

using log4net;


namespace SocialFishing.ServicesInteraction
{
    public class SIMRequestsFactory
    {
        /// <summary>
        /// Each named value here has its own case in CreateRequest, so adding a value also needs a
        /// new case there, or it falls to the default branch and yields null.
        /// </summary>
        public enum RequestType
        {
            GetServerTime, AutoLogin, LoginGuest, LoginFB, UpdateProfile, RequestEvents,
            GetWhatsNew, GetPromos, FBLogout, GuestLogout, CloseEvents, PostCustomEvent,
            GetUserProfiles, GetRandomUserProfiles, IsUserExist, CheckProfileTimeStamp,
            UpgradeGuestProfileToFB, FBLoginWithGuestUpgrade, InitFB, GetServerVersion,
            CreateNewUser, GetGlobalTournaments, StartGlobalTournament,
            RequestGlobalTournamentFish, CatchGlobalTournamentFish
        }

        /// <summary>
        /// The private constructor stops outside code from creating instances, so GetInstance is
        /// the only way to get the factory.
        /// </summary>
        private SIMRequestsFactory ()
        {
        }

        /// <summary>
        /// The logger is shared by all instances and is used only to report unmatched request
        /// types.
        /// </summary>
        private static ILog LOG = LogManager.GetLogger(typeof(SIMRequestsFactory));

        /// <summary>
        /// Stays null until the first GetInstance call creates the factory.
        /// </summary>
        private static SIMRequestsFactory _instance = null;
		
        /// <summary>
        /// Lazily creates the instance on first use and returns that same object on every later
        /// call.
        /// </summary>
        public static SIMRequestsFactory GetInstance ()
        {
            if (_instance == null) {
                _instance = new SIMRequestsFactory ();
            }
            return _instance;
        }

        /// <summary>
        /// Returns a fresh routine on each call, so callers do not share routine state between
        /// requests. For types whose routine is built without arguments, the Hashtable is not read,
        /// so null may be passed for those.
        /// </summary>
        public ISIMRoutine CreateRequest (RequestType requestType, Hashtable arguments)
        {
            ISIMRoutine request = null;
            switch (requestType) {
            case RequestType.GetServerTime:
                // GetServerTime, GetServerVersion, AutoLogin, LoginGuest, LoginFB, RequestEvents,
                // FBLoginWithGuestUpgrade and InitFB build their routines without the arguments
                // table.
                request = new SIMGetServerTimeRoutine ();
                break;
            case RequestType.GetServerVersion:
                request = new SIMGetServerVersionRoutine ();
                break;
            case RequestType.AutoLogin:
                request = new SIMAutoLoginRoutine ();
                break;
            case RequestType.LoginGuest:
                request = new SIMGuestLoginRoutine ();
                break;
            case RequestType.LoginFB:
                request = new SIMFBLoginRoutine ();
                break;
            case RequestType.UpdateProfile:
                // From here on, most routines receive the caller's Hashtable unchanged, and the
                // routine reads its own parameters from it.
                request = new SIMUpdateProfileRoutine (arguments);
                break;
            case RequestType.RequestEvents:
                request = new SIMRequestEventsRoutine ();
                break;
            case RequestType.GetPromos:
                request = new SIMGetPromosRoutine (arguments);
                break;
            case RequestType.GetWhatsNew:
                request = new SIMGetWhatsNewRoutine (arguments);
                break;
            case RequestType.GuestLogout:
                request = new SIMGuestLogoutRoutine (arguments);
                break;
            case RequestType.FBLogout:
                request = new SIMFBLogoutRoutine (arguments);
                break;
            case RequestType.CloseEvents:
                request = new SIMCloseEventsRoutine (arguments);
                break;
            case RequestType.PostCustomEvent:
                request = new SIMPostCustomEventRoutine (arguments);
                break;
            case RequestType.GetUserProfiles:
                request = new SIMGetUserProfilesRoutine (arguments);
                break;
            case RequestType.GetRandomUserProfiles:
                request = new SIMGetRandomUserProfilesRoutine (arguments);
                break;
            case RequestType.IsUserExist:
                request = new SIMIsUserExistRoutine (arguments);
                break;
            case RequestType.CheckProfileTimeStamp:
                request = new SIMCheckProfileTimeStampRoutine (arguments);
                break;
            case RequestType.UpgradeGuestProfileToFB:
                // UpgradeGuestProfileToFB maps to SIMUpgradeProfileRoutine, whose name does not
                // repeat the enum value.
                request = new SIMUpgradeProfileRoutine (arguments);
                break;
            case RequestType.FBLoginWithGuestUpgrade:
                request = new SIMFBLoginWithGuestUpgradeRoutine ();
                break;
            case RequestType.InitFB:
                request = new SIMInitFBRoutine ();
                break;
            case RequestType.CreateNewUser:
                request = new SIMCreateNewUserRoutine (arguments);
                break;
            case RequestType.GetGlobalTournaments:
                request = new SIMGetGlobalTournamentsRoutine (arguments);
                break;
            case RequestType.StartGlobalTournament:
                request = new SIMStartGlobalTournamentRoutine (arguments);
                break;
            case RequestType.RequestGlobalTournamentFish:
                request = new SIMRequestGlobalTournamentFishRoutine (arguments);
                break;
            case RequestType.CatchGlobalTournamentFish:
                request = new SIMCatchGlobalTournamentFishRoutine (arguments);
                break;
            // Reached only for a value cast from an integer that matches no named member, for
            // example (RequestType)99.
            default:
                LOG.Error ("Unexpected request type: " + requestType);
                request = null;
                break;
            }
            // Callers must handle a null result, which comes only from the default branch.
            return request;
        }
    }
}
