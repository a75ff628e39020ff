/*
 * Tracks a casts-limited global tournament session for the local player. The constructor sets up
 * the competitor list, the player's entry and a bag. RequestCatchable asks the session manager for
 * a fish using the equipped gear, then stores its unique number and the casts left. ReportCatch
 * sends that stored number, so each call must follow a successful RequestCatchable.
 * AddFishToPlayerBag copies the bag's points to the player's entry, and Standings and PlayerPlace
 * re-sort the competitors on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;

using SocialFishing.Catalog;

namespace Minigame
{
    /// <summary>
    /// Wrapper for a Global Tournament
    /// </summary>
    public class GlobalTornamentInstance : ITournamentDataSource
    {
        /// <summary>
        /// Starts true and changes only through the IsFishing setter.
        /// </summary>
        bool m_fishing = true;

        string m_sessionId;
        int m_castsLeft;

        int m_speciesCount = 0;
        FishSpecies m_fishSpecies;

        string m_name;
        Reward[] m_prizes;

        List<GlobalTournamentCompetitor> m_competitors;
        GlobalTournamentCompetitor m_player;
        GlobalTornamentBag m_bag;

        /// <summary>
        /// Set only when a request returns OK, and read by ReportCatch. It is null until the first
        /// successful request.
        /// </summary>
        string lastFishUniqueNumber;

        public GlobalTornamentInstance(string name, string sessionId, int castsLeft, int speciesCount, FishSpecies fishSpecies, GlobalTournamentCompetitor[] competitors, Reward[] prizes, bool createPlayer)
        {
			m_name = name;
            m_sessionId = sessionId;
            m_castsLeft = castsLeft;

            m_speciesCount = speciesCount;
            m_fishSpecies = fishSpecies;

            m_competitors = IxleNor.ContainerHelper.CreateList<GlobalTournamentCompetitor>(competitors);
			// The bag gets the same species count and species that VictoryConditionDescription is
			// built from.
			m_bag = new GlobalTornamentBag(m_speciesCount, m_fishSpecies);

            // With createPlayer, a fresh 0-point entry replaces any supplied entry with the
            // player's user ID, so the player is listed once. Otherwise the supplied list must
            // contain the player, because Find returns null and AddFishToPlayerBag dereferences
            // m_player.
            if (createPlayer)
            {
                m_player = new GlobalTournamentCompetitor(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId,
                                                          GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Name,
                                                          0,
                                                          true);

                m_competitors.RemoveAll(x => x.ID.Equals(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId));
                m_competitors.Add(m_player);
            }
            else
            {
                m_player = m_competitors.Find(x => x.ID.Equals(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId));
            }
            
            m_prizes = prizes;
        }

        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(GlobalTornamentInstance));

        public delegate void RequestCatchableDelegate(Catchable catchable);
        public delegate void RequestCatchableDelegateTournamentOver();
        public delegate void RequestCatchableDelegateFailure(USRequestGlobalTournamentFishError.ErrorCode code);

        public void RequestCatchable(RequestCatchableDelegate success, RequestCatchableDelegateTournamentOver over, RequestCatchableDelegateFailure fail)
        {
            UPUser userProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile();
            UPWorkingFishFood[] currentChumBaited = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetWorkingChumsForCurrentLocation();
            UPWorkingFishFood chumForMinigame = null;
            // Only the first working chum at the current location is sent; with none, null is
            // sent.
            if (currentChumBaited.Length > 0)
                chumForMinigame = currentChumBaited[0];

            GameObjectGameSingleton<UserSessionManager>.GetInstance().RequestGlobalTournamentFish(m_sessionId,
                                                       userProfile.Profile.EquippedItems.Rod,
                                                       userProfile.Profile.EquippedItems.Reel,
                                                       userProfile.Profile.EquippedItems.Baits,
                                                       userProfile.Profile.EquippedItems.Lure,
                                                       chumForMinigame,
			                                          delegate(USRequestGlobalTournamentFishResult obj){
				LOG.Info("RequestGlobalTournamentFish success: "+obj.Evnt);
				// The fish number and casts left are stored before success runs, so the handler
				// already sees the updated CastsLeft.
				if(obj.Evnt.Code == GlobalTournamentCode.OK){
                    lastFishUniqueNumber = obj.Evnt.UniqueFishNumber;

                    m_castsLeft = obj.Evnt.CastsLeft;

                    success(obj.Evnt.Catchable);
				}
                else{
                    // Any non-OK code ends the tournament for the caller. SESSION_IS_OVER is the
                    // expected one; other codes are also logged as errors.
                    over();
                    if(obj.Evnt.Code != GlobalTournamentCode.SESSION_IS_OVER)
                        LOG.Error("RequestCatchable - Error code is not SESSION_IS_OVER which means error in logic - "+obj.Evnt.Code);
                }
            }, delegate(USRequestGlobalTournamentFishError obj) {
				// A failed request differs from a tournament-over result: only fail is called,
				// with the request's error code.
				LOG.Info("RequestGlobalTournamentFish failed: "+obj.Code);
				fail(obj.Code);
			});
        }

        public delegate void ReportCatchDelegate();
        public delegate void ReportCatchDelegateTournamentOver();
        public delegate void ReportCatchDelegateFailure(USBaseSessionalRequestError.ErrorCode code);

        public void ReportCatch(ReportCatchDelegate success, ReportCatchDelegateTournamentOver over, ReportCatchDelegateFailure fail)
        {
            // Reports the fish from the most recent OK request.
            GameObjectGameSingleton<UserSessionManager>.GetInstance().CatchGlobalTournamentFish(m_sessionId,
                                                       lastFishUniqueNumber,
                                                        delegate(USCatchGlobalTournamentFishResult obj){
                LOG.Info("CatchGlobalTournamentFish success: "+obj.Evnt);
				if(obj.Evnt.Code == GlobalTournamentCode.OK){
                    success();
				}
                else{
                    over();
                    if(obj.Evnt.Code != GlobalTournamentCode.SESSION_IS_OVER)
                        LOG.Error("ReportCatch - Error code is not SESSION_IS_OVER which means error in logic - "+obj.Evnt.Code);
                }
            }, delegate(USCatchGlobalTournamentFishError obj) {
				LOG.Info("CatchGlobalTournamentFish failed: "+obj.Code);
				fail(obj.Code);
			});
        }

        public void AddFishToPlayerBag(FishInstance fish)
        {
			m_bag.AddFish(fish.SpecieOfFish, fish.Weight);
            // Points are overwritten with the bag's total, not added to.
            m_player.Points = m_bag.Points;
        }
		
        /// <summary>
        /// Gets or sets a value indicating whether this instance is currently fishing.
        /// </summary>
        /// <value><c>true</c> if this instance is fishing; otherwise, <c>false</c>.</value>
        public bool IsFishing
        {
            get { return m_fishing; }
            set { m_fishing = value; }
        }

        /// <summary>
        /// Name of the tournament.
        /// </summary>
        public string Name { get { return m_name; } }

        /// <summary>
        /// Rewards for this tournament
        /// </summary>
        public Reward[] Prizes { get { return m_prizes; } }
		
        /// <summary>
        /// Title of the panel containing the tournament standings
        /// </summary>
        public string PanelTitle { get { return Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STANDINGS_PANEL_TITLE"); } }

        public string VictoryConditionDescription { get { return GameObjectGameSingleton<GlobalTournamentsManager>.GetInstance().VictoryConditionDescription(m_speciesCount, m_fishSpecies); } }

        /// <summary>
        /// Each read builds and sorts the full standings array.
        /// </summary>
        public int CompetitorsCount { get { return Standings.Length; } }

        public bool CastsBased {get{ return true; }}
        /// <summary>
        /// This tournament is casts-based, so callers must check CastsBased before reading this.
        /// </summary>
        public TimeSpan TimeToFinish {get{ throw new Exception("Should not be called"); }}
        public int CastsLeft{ get{ return m_castsLeft; } }
		
        /// <summary>
        /// Returns the list of competitors sorted by their standings. This should be called once and stored instead of being generated each time requested
        /// </summary>
        /// <value>The standings.</value>
        public ICompetitorDataSource[] Standings {
            get { 
                // OrderBy is a stable ascending sort, and Reverse makes it descending, so tied
                // competitors come out in reverse list order. For example, A 5, B 3, C 5 sorts to
                // B, A, C and is returned as C, A, B.
                return new List<GlobalTournamentCompetitor>(m_competitors.OrderBy(comp => comp.Points).Reverse()).ToArray();
            }
        }

        /// <summary>
        /// Place of the player. 0 is first, 1 is second, etc
        /// </summary>
        public int PlayerPlace
        {
            get { 
				// Compares entries by reference. If m_player is not in the standings, the last
				// place is returned; with 4 competitors that is 3.
				int count = 0;
				foreach(GlobalTournamentCompetitor comp in Standings)
				{
					if(comp == m_player)
						return count;
					count++;
				}

				return CompetitorsCount-1;
            }
        }

		/// <summary>
		/// Format to be used when printing a result in a user friendly way
		/// </summary>
        public string ResultFormat { get { return "{0:F1} lbs"; } }
    }
}
