/*
 * Represents one tournament entrant: a bot-driven opponent built from a profile, or the local
 * player, marked by a null profile. Fish go into the entrant's own bag. Points rescans that bag on
 * every read, using the rule picked by the tournament's victory term. The Bot is assigned from
 * outside after construction.
 */
using System;
using System.Linq;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace Minigame
{
    public class CompetitorInstance : ICompetitorDataSource
    {
        /// <summary>
        /// A null profile is what makes IsPlayer true and makes Name read from the current user
        /// profile.
        /// </summary>
        public CompetitorInstance( Tournament tournament )
        {
            m_profile = null;
            m_tournament = tournament;
        }

        public CompetitorInstance(UPProfile profile, Tournament tournament)
        {
            m_profile = profile;
            m_tournament = tournament;
        }

        public UPProfile Profile
        {
            get { return m_profile; }
        }

        public string Name
        {
            get 
            {
                if ( m_profile != null )
                {
                    return m_profile.Name;
                }

                // For the player, the name is read live from the user profile manager on every
                // call.
                return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Name;
            }
        }

        public bool IsPlayer
        {
            get { return m_profile == null; }
        }

        public TournamentBag Bag
        {
            get { return m_bag; }
        }

        public Bot Bot
        {
            get{ return m_bot; }
            set{ m_bot = value; }
        }

        private UPProfile m_profile;
        private TournamentBag m_bag = new TournamentBag();
        private Bot m_bot;
        private Tournament m_tournament;

        /// <summary>
        /// Recomputed from the bag on every read. For example, under TotalFishesWeight with fish of
        /// 2.5 and 3.0, a bot scores 5.5 and the player scores 5.4999. An unrecognised term asserts
        /// and scores 0, less the player offset.
        /// </summary>
        public float Points
        {
            get
            {
                float points = 0F;

                if ( m_tournament.VictoryTerm is HighestFishSpeciesWeight )
                {
                    HighestFishSpeciesWeight term = m_tournament.VictoryTerm as HighestFishSpeciesWeight;
                    FishSpecies targetSpecies = term.FishSpecies;
                    points = CalculatePointsForHigherSpeciesWeight( targetSpecies );
                }
                else if ( m_tournament.VictoryTerm is HighestFishWeight )
                {
                    points = CalculatePointsForHigherWeight();
                }
                else if ( m_tournament.VictoryTerm is SpeciesNumber )
                {
                    points = CalculatePointsForSpeciesCount();
                }
                else if ( m_tournament.VictoryTerm is TotalFishSpeciesesWeight )
                {
                    TotalFishSpeciesesWeight term = m_tournament.VictoryTerm as TotalFishSpeciesesWeight;
                    FishSpecies targetSpecies = term.FishSpecies;
                    points = CalculatePointsForSpeciesWeight( targetSpecies );
                }
                else if ( m_tournament.VictoryTerm is TotalFishesWeight )
                {
                    points = CalculatePointsForWeight();
                }
                else
                {
                    IxleNor.Debug.Assert( false, "Unknown tournament type" );
                    points = 0;
                }

                // The player loses a tiny amount so that, on an exact tie, the player sorts below
                // any bot when standings are ordered by points in descending order.
                return points - ( IsPlayer ? 0.0001F : 0.0F );
            }
        }

        private float CalculatePointsForHigherSpeciesWeight( FishSpecies target )
        {
            // Species are matched by their XML model id, not by object reference. If none of the
            // target species has been caught, the result is 0.
            return m_bag.Fishes.Where( ( fish ) => { return fish.SpecieOfFish.XmlModel.id.Equals( target.XmlModel.id ); } )
                .Aggregate( 0f, ( runningPoints, nextFish ) => { return UnityEngine.Mathf.Max( runningPoints, nextFish.Weight ); } );
        }

        private float CalculatePointsForHigherWeight()
        {
            return m_bag.Fishes.Aggregate( 0f, ( runningPoints, nextFish ) => { return UnityEngine.Mathf.Max( runningPoints, nextFish.Weight ); } );
        }

        private float CalculatePointsForSpeciesCount()
        {
            // Counts distinct species ids. For example, a bag of bass, bass and pike scores 2.
            return m_bag.Fishes.GroupBy( ( fish ) => { return fish.SpecieOfFish.XmlModel.id; } ).Count();
        }

        private float CalculatePointsForSpeciesWeight(FishSpecies target)
        {
            // Sums the weights of the target species only. If none has been caught, the result is
            // 0.
            return m_bag.Fishes.Where( ( fish ) => { return fish.SpecieOfFish.XmlModel.id.Equals( target.XmlModel.id ); } )
                .Aggregate( 0f, ( runningPoints, nextFish ) => { return runningPoints + nextFish.Weight; } );
        }

        private float CalculatePointsForWeight()
        {
            return m_bag.Fishes.Aggregate( 0f, ( runningPoints, nextFish ) => { return runningPoints + nextFish.Weight; } );
        }
    }
}
