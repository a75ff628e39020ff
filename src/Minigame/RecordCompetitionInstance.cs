using System;
using System.Collections.Generic;
using System.Linq;

using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Common;

namespace Minigame
{
    /// <summary>
    /// Wrapper for a record tournament
    /// </summary>
    public class RecordCompetitionInstance:ITournamentDataSource
    {
        #region Competition data
        Competition m_competition;
        List<RecordCompetitorInstance> m_competitors = new List<RecordCompetitorInstance>();
        #endregion

        #region Controlled in-game

        /// <summary>
        /// Time when the player began fishing
        /// </summary>
		System.DateTime m_fishingStartTime;

        /// <summary>
        /// Is the player currently fishing
        /// </summary>
        bool m_isFishing = false;

        /// <summary>
        /// Player competitor instance 
        /// </summary>
        RecordCompetitorInstance m_playerCompetitor;

        #endregion

		public RecordCompetitionInstance(Competition competition, string playerName)
		{
            m_competition = competition;
            // The player is added first and has an empty ID, so the user-id filter in Standings
            // never removes them.
            m_playerCompetitor = new RecordCompetitorInstance(playerName, competition.competitionTerm);
            m_competitors.Add(m_playerCompetitor);

            // Entries from the stored standings keep their recorded results as fixed scores.
            foreach (RecordEntry entry in competition.standings)
		   {
                m_competitors.Add(new RecordCompetitorInstance(entry.UserId, entry.UserName, entry.Result));
		   }
		}

        /// <summary>
        /// Starts the fishing session
        /// </summary>
        public void StartFishing()
		{
			// Restarting resets the clock, so TimeToFinish counts from the latest start.
			m_fishingStartTime = MainTimer.Now;
            m_isFishing = true;
		}

        /// <summary>
        /// Stops the fishing session
        /// </summary>
        public void StopFishing()
        {
            m_isFishing = false;
        }

        /// <summary>
        /// Add the fish to the player's bag
        /// </summary>
        /// <param name="fish">Fish.</param>
		public void AddFishToPlayerBag(FishInstance fish)
		{
			m_playerCompetitor.AddFish(fish);
		}

        public string PanelTitle { get { return Localization.Translate("IDS_COMPETITION_STANDINGS_PANEL_TITLE"); } }

        public bool CastsBased {get{ return false; }}
        public TimeSpan TimeToFinish {get
            {
                // Remaining time is duration minus elapsed, clamped at zero: 300 s duration after
                // 320 s elapsed returns 0.
                TimeSpan time = TimeSpan.FromSeconds(m_competition.competitionDurationSeconds).Subtract(MainTimer.Now - m_fishingStartTime);
                if (time < TimeSpan.FromSeconds(0))
                {
                    return TimeSpan.FromSeconds(0);
                }
                else
                {
                    return time;
                }
            }
        }
        /// <summary>
        /// Time-based competition; callers must check CastsBased before reading casts.
        /// </summary>
        public int CastsLeft{get{ throw new Exception("Should not be called"); }}

        /// <summary>
        /// Place of the player. 0 is first, 1 is second, etc
        /// </summary>
        public int PlayerPlace
        {
            get { 
				int count = 0;
				foreach(RecordCompetitorInstance comp in Standings)
				{
					if(comp == m_playerCompetitor)
						return count;
					count++;
				}

				// Fallback when the player is not found, placing them last.
				return CompetitorsCount-1;
            }
        }

        /// <summary>
        /// The Player as other competitors
        /// </summary>
        public RecordCompetitorInstance Player { get { return m_playerCompetitor; } }

        /// <summary>
        /// Number of competitors in the standings
        /// </summary>
		public int CompetitorsCount { get { return Standings.Length; } }
		
        /// <summary>
        /// List of competitors sorted by their standings. This should be called once and stored instead of being generated each time requested
        /// </summary>
        /// <value>The standings.</value>
        public ICompetitorDataSource[] Standings { 
            get { 
                // Sorted descending by points; every access builds a new array.
                List<RecordCompetitorInstance> list = new List<RecordCompetitorInstance>(m_competitors.OrderBy(comp => comp.Points).Reverse());
                // Removes the user's own stored entry so only the live player competitor
                // represents them.
                list.RemoveAll(x => x.ID.Equals(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId));

                return list.ToArray();
            }
        }

        /// <summary>
        /// Is the player currently fishing
        /// </summary>
        public bool IsFishing { get { return m_isFishing; } }

        /// <summary>
        /// Title describing the victory condition for the tournament. (Most weight, Largest fish, etc...)
        /// </summary>
        public string VictoryConditionDescription { get { return MiscLogicHelper.GetRecordCompetitionVictoryConditionText(m_competition.competitionTerm); } }

        /// <summary>
        /// The wrapped competition
        /// </summary>
        public Competition Competition { get { return m_competition; } }

		/// <summary>
		/// Format to be used when printing a result in a user friendly way
		/// </summary>
        public string ResultFormat { get { return "{0:F1} lbs"; } }
    }
}
