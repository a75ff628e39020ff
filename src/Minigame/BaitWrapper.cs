/*
 * Wraps either a bait stack or a lure so the minigame can treat both as one kind of equippable
 * item. Each public constructor sets only one of the two fields. Every getter checks the bait
 * first and the lure second, and asserts if neither is set. Equals compares catalog item IDs, so
 * two wrappers around different stacks of the same item type are equal.
 */
using System;
using System.Collections.Generic;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;

namespace Minigame
{
    public class BaitWrapper
    {
        /// <summary>
        /// Each side's ID is taken from its bait and then from its lure, so if both were set the
        /// lure ID would win. The two starting values differ, so two wrappers that hold neither
        /// item compare unequal.
        /// </summary>
        public bool Equals(BaitWrapper other)
        {
            string myBaitId = string.Empty;
            if (other == null)
                return false;

            if (m_baits != null)
                myBaitId = m_baits.BaseItemType.ID;

            if (m_lure != null)
                myBaitId = m_lure.BaseItemType.ID;

            string otherBaitId = "other";
            if (other.m_baits != null)
                otherBaitId = other.m_baits.BaseItemType.ID;

            if (other.m_lure != null)
                otherBaitId = other.m_lure.BaseItemType.ID;

            return otherBaitId.Equals(myBaitId);
        }

        /// <summary>
        /// Leaves both private fields null. A subclass built this way gets the assert branch from
        /// Amount and Image unless it overrides the virtual members it uses.
        /// </summary>
        protected BaitWrapper()
        {

        }

        public BaitWrapper( UPBaits baits )
        {
            m_baits = baits;
        }

        public BaitWrapper( UPLure lure )
        {
            m_lure = lure;
        }

        /// <summary>
        /// Returns the per-species probability multipliers from the wrapped item's catalog data. It
        /// is virtual so a subclass can supply its own table.
        /// </summary>
        public virtual Dictionary<FishSpecies, float> FishSpeciesProbabilityWeightsMult
        {
            get
            {
                if( m_baits != null )
                {
                    return m_baits.FishSpeciesProbabilityWeightMult.Multipliers;
                }
                else if( m_lure != null )
                {
                    return m_lure.FishSpeciesProbabilityWeightMult.Multipliers;
                }
                else
                {
                    IxleNor.Debug.Assert( false, "Imposable execution path" );
                    return null;
                }
            }
        }

        public int Amount
        {
            get
            {
                if( m_baits != null )
                {
                    return m_baits.Amount;
                }
                else if( m_lure != null )
                {
                    return m_lure.Amount;
                }
                else
                {
                    IxleNor.Debug.Assert( false, "Imposable execution path" );
                    return 0;
                }
            }
        }

        public Asset Image
        {
            get
            {
                if( m_baits != null )
                {
                    return m_baits.BaseItemType.Image;
                }
                else if( m_lure != null )
                {
                    return m_lure.BaseItemType.Image;
                }
                else
                {
                    IxleNor.Debug.Assert( false, "Imposable execution path" );
                    return null;
                }
            }
        }

        /// <summary>
        /// A false value means the wrapper holds a lure, or holds nothing at all.
        /// </summary>
        public bool IsBait
        {
            get { return m_baits != null; }
        }

        public UPBaits Baits
        {
            get { return m_baits; }
        }

        public UPLure Lure
        {
            get
            {
                return m_lure;
            }
        }

        private UPBaits m_baits;
        private UPLure m_lure;
    }
}
