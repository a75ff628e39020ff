using System.Collections.Generic;
using System.Linq;
using iGUI;
using log4net;
using Minigame;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;

namespace SocialFishing
{
    /// <summary>
    /// Logic side of the global tournaments: the list the server gives the player, a tournament's
    /// details and results, the join (a new session, paid, or the active one continued) that opens
    /// the tournament's location for the session's casts, and the final results the server sends
    /// as events, shown on the fishery in turn; texts shared by the tournament screens and the
    /// minigame.
    /// </summary>
    public class GlobalTournamentsManager : GameObjectGameSingleton<GlobalTournamentsManager>
    {
        private static ILog LOG = LogManager.GetLogger(typeof(GlobalTournamentsManager));

        private GlobalTournamentsGUIDirector m_gui;
        private UPGlobalTournament[] m_tournaments = new UPGlobalTournament[0];
        private readonly Queue<UPGlobalTournament> m_results = new Queue<UPGlobalTournament>();
        private bool m_resultsFromDetails;

        protected override void InitSingletonInstance()
        {
            UserSessionManager.GetInstance().GlobalTournamentResultEventsHandler += OnResults;
        }

        /// <summary>
        /// The tournament screens of the fishery shown.
        /// </summary>
        public void SetGUIDirector(GlobalTournamentsGUIDirector gui)
        {
            m_gui = gui;
        }

        /// <summary>
        /// Asks the server for the tournaments open to the player and lists them.
        /// </summary>
        public void ShowTournaments()
        {
            UPProfile profile = UserProfileManager.GetInstance().GetProfile().Profile;
            m_gui.ShowThrobber();
            UserSessionManager.GetInstance().GetGlobalTournaments(profile.ProfileRaw.age_range ?? string.Empty, profile.ProfileRaw.gender ?? string.Empty,
                profile.Country ?? string.Empty, profile.Level, result =>
            {
                m_gui.HideThrobber();
                m_tournaments = result.Tournaments;
                if (m_tournaments.Length == 0)
                    m_gui.ShowNoTournamentsNowMessage();
                else
                    m_gui.ShowGlobalTournamentsList(m_tournaments, (list, id) => ShowDetails(m_tournaments.First(t => t.TournamentId == id)));
            }, error =>
            {
                LOG.Warn("GetGlobalTournaments failed: " + error.Code);
                m_gui.HideThrobber();
                if (error.Code == USBaseSessionalRequestError.ErrorCode.ParsingError)
                    m_gui.ShowTournamentsListParsingErrorMessage();
                else if (error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection)
                    m_gui.ShowInternetOfflineMessage();
                else
                    m_gui.ShowTournamentsListRequestErrorMessage();
            });
        }

        /// <summary>
        /// One window at a time: the details in place of the list, the results in place of the
        /// details, each back when the next is closed.
        /// </summary>
        private void ShowDetails(UPGlobalTournament tournament)
        {
            m_gui.HideTournamentsList();
            m_gui.ShowGlobalTournamentDetails(tournament, IsActive(tournament), details => Join(tournament, false),
                details => UnityEngine.Application.OpenURL(tournament.MoreInfoURL), details =>
            {
                m_resultsFromDetails = true;
                m_gui.HideTournamentDetails();
                m_gui.ShowGlobalTournamentResults(tournament, OnResultsDismissed);
            }, details => m_gui.ShowTournamentsList());
        }

        private void OnResultsDismissed(IDismissableDialog results)
        {
            if (m_resultsFromDetails)
                m_gui.ShowTournamentDetails();
        }

        private bool IsActive(UPGlobalTournament tournament)
        {
            string userId = UserProfileManager.GetInstance().GetUserID();
            return tournament.ActiveSessions.Any(session => session.UserId == userId);
        }

        /// <summary>
        /// A new session needs the fees; the server tells of an active session, which the player
        /// continues, replaces by a new one, or leaves.
        /// </summary>
        private void Join(UPGlobalTournament tournament, bool overrideExisting)
        {
            UserProfileResourcesManager resource = UserProfileManager.GetInstance().Resource;
            bool newSession = overrideExisting || !IsActive(tournament);
            if (newSession && !resource.HaveEnoughMoneyOrCoins(tournament.CoinsEntryFee, Currency.Coins))
            {
                ResourceSpendController.GetInstance().HandleNotEnoughCoins(true, m_gui.HideTournamentDetails);
                return;
            }
            if (newSession && !resource.HaveEnoughMoneyOrCoins(tournament.ShinersEntryFee, Currency.Money))
            {
                ResourceSpendController.GetInstance().HandleNotEnoughMoney(true, m_gui.HideTournamentDetails);
                return;
            }
            m_gui.ShowThrobber();
            UserSessionManager.GetInstance().StartGlobalTournament(tournament.TournamentId, UserProfileManager.GetInstance().GetProfile().Profile.Name,
                overrideExisting, result =>
            {
                m_gui.HideThrobber();
                UPStartedGlobalTournamentSessionEvent session = result.Evnt;
                if (session.Code == GlobalTournamentCode.ACTIVE_SESSION_FOUND)
                {
                    UPGlobalTournament active = m_tournaments.FirstOrDefault(t => t.TournamentId == session.TournamentId) ?? tournament;
                    m_gui.ShowActiveSessionFound(active.TourName, () => Launch(active, session), () => Join(tournament, true), () => { });
                }
                else if (session.Code == GlobalTournamentCode.TOURNAMENT_IS_OVER)
                    m_gui.ShowStartingTournamentIsOverMessage();
                else if (session.Code == GlobalTournamentCode.TOURNAMENT_NOT_FOUND)
                    m_gui.ShowStartingTournamentNotFoundMessage();
                else
                {
                    PayEntryFee(tournament);
                    Launch(tournament, session);
                }
            }, error =>
            {
                LOG.Warn("StartGlobalTournament failed: " + error.Code);
                m_gui.HideThrobber();
                if (error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection)
                    m_gui.ShowInternetOfflineMessage();
                else
                    m_gui.ShowTournamentStartFailedMessage();
            });
        }

        private void PayEntryFee(UPGlobalTournament tournament)
        {
            UserProfileManager manager = UserProfileManager.GetInstance();
            manager.GetProfile().Profile.Coins -= tournament.CoinsEntryFee;
            manager.GetProfile().Profile.Money -= tournament.ShinersEntryFee;
            manager.UpdateProfile();
            bool inShiners = tournament.ShinersEntryFee > 0;
            GameEventsManager.SharedInstance.OnGlobalTournamentJoin(tournament.TourName, inShiners ? tournament.ShinersEntryFee : tournament.CoinsEntryFee, inShiners ? Currency.Money : Currency.Coins);
        }

        /// <summary>
        /// The tournament's location with the session: its casts, the victory term, the best
        /// sessions so far as the competitors and the prizes by place.
        /// </summary>
        private void Launch(UPGlobalTournament tournament, UPStartedGlobalTournamentSessionEvent session)
        {
            GlobalTournament globalTournament = new GlobalTournament();
            globalTournament.name = tournament.TourName;
            globalTournament.sessionId = session.SessionId;
            globalTournament.castsLeft = session.CastsLeft;
            globalTournament.fishesCount = tournament.WinConditionFishesAmount;
            globalTournament.fishSpecies = tournament.WinConditionFish;
            globalTournament.competitors = tournament.TopSessions.Select(s => new GlobalTournamentCompetitor(s.UserId, s.UserName, s.Points, false)).ToList();
            globalTournament.prizes = tournament.TourPrize.Select(prize => prize.Reward).ToArray();

            MiniGameParams gameParams = new MiniGameParams();
            gameParams.Location = tournament.Location;
            gameParams.SceneName = tournament.Location.XmlModel.Scene;
            gameParams.GlobalTournament = globalTournament;
            GameEventsManager.SharedInstance.OnUserWasTravelledToFishingLocation(gameParams.Location);
            SceneLoader.LaunchMiniGame(gameParams);
        }

        /// <summary>
        /// Kept until the fishery shows them, closed on the server at once.
        /// </summary>
        private void OnResults(UPGlobalTournamentResultEvent[] events)
        {
            foreach (UPGlobalTournamentResultEvent evnt in events.Where(e => e.Tournament != null))
                m_results.Enqueue(evnt.Tournament);
            UserProfileManager.GetInstance().UpdateProfile(events.Select(e => e.ID).ToArray());
        }

        /// <summary>
        /// The next final results waiting, if any.
        /// </summary>
        public void ShowResults()
        {
            if (m_results.Count > 0)
            {
                m_resultsFromDetails = false;
                m_gui.ShowGlobalTournamentResults(m_results.Dequeue(), OnResultsDismissed);
            }
        }

        /// <summary>
        /// What a global tournament scores: the total weight of the fishesCount heaviest fish of
        /// fishSpecies (of any species when null; of all fish when fishesCount is 0), as
        /// GlobalTornamentBag counts it.
        /// </summary>
        public string VictoryConditionDescription(int fishesCount, FishSpecies fishSpecies)
        {
            if (fishesCount <= 0)
            {
                return fishSpecies == null ? Localization.Translate("IDS_TOTAL_FISH_WEIGHT")
                    : string.Format(Localization.Translate("IDS_WEIGHT_OF_ALL"), fishSpecies.XmlModel.Name);
            }
            return fishSpecies == null ? string.Format(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_VICTORY_BEST_FISH"), fishesCount)
                : string.Format(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_VICTORY_BEST_SPECIES"), fishesCount, fishSpecies.XmlModel.Name);
        }
    }
}
