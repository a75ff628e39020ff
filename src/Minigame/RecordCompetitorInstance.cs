using System.Linq;

using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using static SocialFishing.Catalog.RecordsUnlock;

namespace Minigame
{
    /// <summary>
    /// Record Tournament Competitor wrapper
    /// </summary>
    public class RecordCompetitorInstance : ICompetitorDataSource
    {
        string m_id;
        string m_name;
        float m_score;
        RecordTerm m_term;
        TournamentBag m_bag;
        bool m_player;

        /// <summary>
        /// Wrapper for a Minigame Record Tournament Competitor
        /// </summary>
        /// <param name="id">ID of the competitor in player profile.</param>
        /// <param name="name">Name of the competitor.</param>
        /// <param name="score">Recorded result of the competitor.</param>
        public RecordCompetitorInstance(string id, string name, float score)
        {
            m_id = id;
            m_name = name;
            m_score = score;
        }

        /// <summary>
        /// This constructor marks the competitor as the player, scored from its own bag; the other
        /// one uses a fixed recorded score.
        /// </summary>
        public RecordCompetitorInstance(string name, RecordTerm term)
        {
            m_id = string.Empty;
            m_name = name;
            m_bag = new TournamentBag();
            m_term = term;

            m_player = true;
        }

        /// <summary>
        /// Adds the fish to the competitor's bag.
        /// </summary>
        /// <param name="fish">Fish.</param>
        public void AddFish(FishInstance fish)
        {
            m_bag.AddFish(fish);
        }

        /// <summary>
        /// ID of the competitor in player profile
        /// </summary>
        public string ID { get { return m_id; } }

        /// <summary>
        /// Display name
        /// </summary>
        public string Name { get { return m_name; } }

        /// <summary>
        /// Is this competitor the player
        /// </summary>
        public bool IsPlayer { get { return m_player; } }

        /// <summary>
        /// Current number of points of the competitor. Value of the largest fish or total weight in the bag.
        /// </summary>
        public float Points
        { 
            get {
                if (m_bag == null)
                {
                    // Competitors without a bag report the fixed score they were built with.
                    return m_score;
                }
                else
                {
                    return CalculateScoreInBag();
                }
            }
        }

        float CalculateScoreInBag()
        {
            // MaximumFishWeight scores the heaviest fish; any other term scores total weight. An
            // empty bag scores 0.
            if (m_term == RecordTerm.MaximumFishWeight)
            {
                // Running maximum seeded at 0, so weights 2, 5, 3 give 5.
                return m_bag.Fishes.Aggregate(0f, (runningPoints, nextFish) => runningPoints > nextFish.Weight ? runningPoints : nextFish.Weight);
            }
            else
            {
                // Running sum, so weights 2, 5, 3 give 10.
                return m_bag.Fishes.Aggregate(0f, (runningPoints, nextFish) => runningPoints + nextFish.Weight);
            }
        }
    }
}
