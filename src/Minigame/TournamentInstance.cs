/*
 * Runs one timed tournament. It builds one competitor per supplied profile and adds the local
 * player last. It times the session from StartFishing and ranks everyone by points. InitBots must
 * run before StartFishing, StopFishing or DestroyBots, because those dereference the Bot of every
 * competitor that has a profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.Common;
using SocialFishing.Notifications;

namespace Minigame
{
    public class TournamentInstance : ITournamentDataSource
    {
        /// <summary>
        /// The player is always the last entry in the list, so on exact ties the player sits next
        /// to, but below, equal-scoring bots.
        /// </summary>
        public TournamentInstance(Tournament tournament, UPProfile[] competitorsProfiles)
        {
            m_tournament = tournament;

            foreach( var profile in competitorsProfiles )
            {
                m_competitors.Add( new CompetitorInstance( profile, m_tournament ) );
            }

            m_playerCompetitor = new CompetitorInstance( m_tournament );
            m_competitors.Add( m_playerCompetitor );
        }

        /// <summary>
        /// Only competitors with a profile get bots; the null-profile filter skips the player.
        /// </summary>
        public void InitBots()
        {
            foreach( var competitor in m_competitors.Where( ( inst ) => { return inst.Profile != null; } ) )
            {              
                competitor.Bot = Bot.CreateBot( competitor.Profile, m_tournament, competitor.Bag );
            }
        }

        public void StartFishing()
        {
            // The start time is recorded before the bots begin, so TimeToFinish covers the whole
            // session.
            m_fishingStartTime = MainTimer.Now;

            foreach( var competitor in m_competitors.Where( ( inst ) => { return inst.Profile != null; } ) )
            {
                competitor.Bot.StartFishing();
            }

            m_isFishing = true;
        }

        public void StopFishing()
        {
            foreach (var competitor in m_competitors.Where((inst) => { return inst.Profile != null; }))
            {
                competitor.Bot.StopFishing();               
            }

            m_isFishing = false;
        }

        public void DestroyBots()
        {
            foreach (var competitor in m_competitors.Where((inst) => { return inst.Profile != null; }))
            {
                competitor.Bot.DestroyBot();
            }
        }

        public string PanelTitle
        {
            get { return Localization.Translate( "IDS_TOURNAMENT_STANDINGS_PANEL_TITLE" ); }
        }

        public bool CastsBased{ get{ return false; } }

        /// <summary>
        /// With a 10-minute duration and 3.5 minutes elapsed, this returns 6.5 minutes. Once the
        /// duration is exceeded, it is clamped to zero. Before StartFishing, the start time is the
        /// default DateTime, so the result is also zero.
        /// </summary>
        public TimeSpan TimeToFinish
        {
            get
            {
                TimeSpan span = TimeSpan.FromMinutes( m_tournament.XmlModel.Duration ).Subtract( MainTimer.Now - m_fishingStartTime );

                if( span < TimeSpan.FromSeconds( 0 ) )
                    return TimeSpan.FromSeconds( 0 );

                return span;
            }
        }

        /// <summary>
        /// Always throws; this tournament reports CastsBased as false.
        /// </summary>
        public int CastsLeft
        {
            get { throw new Exception( "Should not be called" ); }
        }

        public ICompetitorDataSource[] Standings
        {
            get 
            {
                // Sorts in ascending order by points, then reverses. OrderBy is stable, so among
                // exactly equal scores the competitor added later ranks higher.
                return m_competitors.OrderBy( ( comp ) => { return comp.Points; } ).Reverse().ToArray();
            }
        }

        public int PlayerPlace
        {
            get 
            {
                // The place is zero-based, so the leader gets 0.
                int currentPlace = 0;

                foreach( CompetitorInstance comp in Standings )
                {
                    if( comp.IsPlayer )
                        return currentPlace;

                    currentPlace++;
                }

                // Should not happen as player will always be standing somewhere
                return CompetitorsCount - 1;
            }
        }

        /// <summary>
        /// Taken from the tournament's configuration, not from the number of competitors actually
        /// built.
        /// </summary>
        public int CompetitorsCount
        {
            get { return m_tournament.XmlModel.PlayersNumber; }
        }

        public string VictoryConditionDescription
        {
            get { return MiscLogicHelper.GetTournamentVictoryConditionText( m_tournament ); }
        }

        public CompetitorInstance Player
        {
            get { return m_playerCompetitor; }
        }

        public bool IsFishing
        {
            get { return m_isFishing; }
        }

        public Tournament Tournament
        {
            get { return m_tournament;}
        }

        public string ResultFormat
        {
            get
            {
                // Species counts are shown as whole numbers and weights with one decimal place
                // followed by "lbs".
                if( Tournament.VictoryTerm is SpeciesNumber )
                    return "{0:F0}";
                else
                    return "{0:F1} lbs";
            }
        }

        private List<CompetitorInstance> m_competitors = new List<CompetitorInstance>();
        private CompetitorInstance m_playerCompetitor;
        private Tournament m_tournament;
        private DateTime m_fishingStartTime;
        private bool m_isFishing;
    }
}
