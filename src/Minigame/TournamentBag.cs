/*
 * Collects one competitor's caught fish in the order they were added. Fishes exposes the live list
 * itself, not a snapshot.
 */
using System.Collections.Generic;
using SocialFishing.UserProfile;

namespace Minigame
{
    public class TournamentBag
    {
        public TournamentBag()
        {}
        
        public void AddFish( FishInstance fish )
        {
            m_coughtFishes.Add( fish );
        }

        public List<FishInstance> Fishes
        {
            get{ return m_coughtFishes; }
        }

        private List<FishInstance> m_coughtFishes = new List<FishInstance>();
    }
}
