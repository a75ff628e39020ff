/*
 * Tracks the item equipped in each of five slots: rod, reel, lure, baits and fish finder. The raw
 * JMEquippedItems stores each slot as an index into profile.Items.Objects, with -1 for an empty
 * slot. The loading constructor turns indices back into items, casting each to its slot's type.
 * Every setter asserts that the item is in that array and rewrites its index. UpdateJSONModel
 * recomputes all five indices, which matters whenever items change position in Objects.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;

namespace SocialFishing.UserProfile
{
    public class UPEquippedItems
    {
        private UPBaits m_baits;
        private UPCloth m_clothes;
        private UPFishFinder m_fishFinder;
        private UPLure m_lure;
        private UPReelAndLine m_reel;
        private UPRod m_rod;

        public UPEquippedItems(UPProfile profile, JMEquippedItems equippedItemsRaw)
        {
            Profile = profile;
            EquippedItemsRaw = equippedItemsRaw;

            // Example: rod = 3 reads Objects[3] and casts it to UPRod. A slot index that points at
            // an item of another type throws InvalidCastException. Assignment goes through the
            // setter, which writes back the index that Array.IndexOf finds.
            Rod = EquippedItemsRaw.rod == -1 ? null : (UPRod)profile.Items.Objects[EquippedItemsRaw.rod];
            Reel = EquippedItemsRaw.reel == -1 ? null : (UPReelAndLine)profile.Items.Objects[EquippedItemsRaw.reel];
            Lure = EquippedItemsRaw.lure == -1 ? null : (UPLure)profile.Items.Objects[EquippedItemsRaw.lure];
            Baits = EquippedItemsRaw.baits == -1 ? null : (UPBaits)profile.Items.Objects[EquippedItemsRaw.baits];
            FishFinder = EquippedItemsRaw.finder == -1 ? null : (UPFishFinder)profile.Items.Objects[EquippedItemsRaw.finder];
        }

        /// <summary>
        /// Leaves EquippedItemsRaw and every slot unset.
        /// </summary>
        public UPEquippedItems(UPProfile profile)
        {
            Profile = profile;
        }

        private UPProfile Profile { get; set; }
        public JMEquippedItems EquippedItemsRaw { get; private set; }

        public UPRod Rod
        {
            get { return m_rod; }
            set
            {
                // Assertion before assignment: an item not in the profile's array would otherwise
                // be stored with index -1, which reads back as an empty slot.
                CheckThatItemIsStoredInProfile(value);

                m_rod = value;
                // The index is recomputed from the array rather than passed in. Array.IndexOf
                // returns the first matching position.
                EquippedItemsRaw.rod = Rod == null ? -1 : Array.IndexOf(Profile.Items.Objects, Rod);
            }
        }

        public UPReelAndLine Reel
        {
            get { return m_reel; }
            set
            {
                CheckThatItemIsStoredInProfile(value);

                m_reel = value;
                EquippedItemsRaw.reel = Reel == null ? -1 : Array.IndexOf(Profile.Items.Objects, Reel);
            }
        }

        public UPLure Lure
        {
            get { return m_lure; }
            set
            {
                CheckThatItemIsStoredInProfile(value);

                m_lure = value;
                EquippedItemsRaw.lure = Lure == null ? -1 : Array.IndexOf(Profile.Items.Objects, Lure);
            }
        }

        public UPBaits Baits
        {
            get { return m_baits; }
            set
            {
                CheckThatItemIsStoredInProfile(value);

                m_baits = value;
                EquippedItemsRaw.baits = Baits == null ? -1 : Array.IndexOf(Profile.Items.Objects, Baits);
            }
        }

        public UPFishFinder FishFinder
        {
            get { return m_fishFinder; }
            set
            {
                CheckThatItemIsStoredInProfile(value);

                m_fishFinder = value;
                EquippedItemsRaw.finder = FishFinder == null ? -1 : Array.IndexOf(Profile.Items.Objects, FishFinder);
            }
        }

        /// <summary>
        /// Picks the slot from the item's runtime type and compares the item with that slot's
        /// current item. An item of none of the five types, or null, gives false.
        /// </summary>
        public bool IsItemEquipped(IUPEquippableItem item)
        {
            bool result = false;
            if (item is UPRod)
            {
                result = Rod == (UPRod) item;
            }
            else if (item is UPReelAndLine)
            {
                result = Reel == (UPReelAndLine) item;
            }
            else if (item is UPLure)
            {
                result = Lure == (UPLure) item;
            }
            else if (item is UPBaits)
            {
                result = Baits == (UPBaits) item;
            }
            else if (item is UPFishFinder)
            {
                result = FishFinder == (UPFishFinder) item;
            }
            return result;
        }

        /// <summary>
        /// Null passes, since null stands for an empty slot.
        /// </summary>
        public void CheckThatItemIsStoredInProfile(UPBaseItem value)
        {
            Debug.Assert(value == null || !(Array.IndexOf(Profile.Items.Objects, value) == -1),
                "Inventory item must be in the profile before equip it.");
        }

        /// <summary>
        /// Rewrites all five indices from the current items, using the same null-to--1 rule as the
        /// setters.
        /// </summary>
        public void UpdateJSONModel()
        {
            EquippedItemsRaw.rod = Rod == null ? -1 : Array.IndexOf(Profile.Items.Objects, Rod);
            EquippedItemsRaw.reel = Reel == null ? -1 : Array.IndexOf(Profile.Items.Objects, Reel);
            EquippedItemsRaw.lure = Lure == null ? -1 : Array.IndexOf(Profile.Items.Objects, Lure);
            EquippedItemsRaw.baits = Baits == null ? -1 : Array.IndexOf(Profile.Items.Objects, Baits);
            EquippedItemsRaw.finder = FishFinder == null ? -1 : Array.IndexOf(Profile.Items.Objects, FishFinder);
        }
    }
}
