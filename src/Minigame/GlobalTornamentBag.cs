using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog;

namespace Minigame
{
    /// <summary>
    /// Catch of the player in a global tournament. Points are the summed weight of the heaviest
    /// speciesCount fish of the tournament's species (any species when none is set); a count of 0
    /// sums every such fish.
    /// </summary>
    public class GlobalTornamentBag
    {
        int m_speciesCount;
        FishSpecies m_fishSpecies;
        List<float> m_weights = new List<float>();

        public GlobalTornamentBag(int speciesCount, FishSpecies fishSpecies)
        {
            m_speciesCount = speciesCount;
            m_fishSpecies = fishSpecies;
        }

        /// <summary>
        /// A fish of another species than the tournament's does not count.
        /// </summary>
        public void AddFish(FishSpecies species, float weight)
        {
            if (m_fishSpecies != null && (species == null || !species.XmlModel.id.Equals(m_fishSpecies.XmlModel.id)))
            {
                return;
            }
            m_weights.Add(weight);
        }

        public float Points
        {
            get
            {
                IEnumerable<float> best = m_weights.OrderByDescending(x => x);
                if (m_speciesCount > 0)
                {
                    best = best.Take(m_speciesCount);
                }
                return best.Sum();
            }
        }
    }
}
