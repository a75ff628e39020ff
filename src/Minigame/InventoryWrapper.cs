/*
 * Adapts the profile's equipped items for the minigame. It presents the bait or lure slot as a
 * BaitWrapper and writes changes straight back to the equipped items.
 */
using SocialFishing.UserProfile;

namespace Minigame
{
    public class InventoryWrapper
    {
        public InventoryWrapper( UPEquippedItems equippedItems )
        {
            m_equippedItems = equippedItems;
        }

        public virtual UPRod Rod
        {
            get { return m_equippedItems.Rod; }
        }

        public virtual UPReelAndLine ReelAndLine
        {
            get { return m_equippedItems.Reel; }
        }

        /// <summary>
        /// Creates a new wrapper on every read. If both slots were filled, the lure wins because it
        /// is checked second. Returns null when neither slot is filled.
        /// </summary>
        public virtual BaitWrapper Bait
        {
            get
            {
                BaitWrapper result = null;

                if( m_equippedItems.Baits != null )
                {
                    result = new BaitWrapper( m_equippedItems.Baits );
                }

                if( m_equippedItems.Lure != null )
                {
                    result = new BaitWrapper( m_equippedItems.Lure );
                }

                return result;
            }
        }

        public virtual UPFishFinder FishFinder
        {
            get { return m_equippedItems.FishFinder; }
        }

        /// <summary>
        /// Keeps at most one of the two slots filled by clearing the other one. A wrapper that
        /// holds neither item changes nothing, and a null argument throws.
        /// </summary>
        public void SetBait( BaitWrapper baitWrapper )
        {
            if( baitWrapper.Lure != null )
            {
                m_equippedItems.Baits = null;
                m_equippedItems.Lure = baitWrapper.Lure;
            }

            if( baitWrapper.Baits != null )
            {
                m_equippedItems.Baits = baitWrapper.Baits;
                m_equippedItems.Lure = null;
            }
        }

        private UPEquippedItems m_equippedItems;
    }
}
