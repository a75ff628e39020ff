/*
 * Finds inventory items that become unlocked between two profile states. Each public search builds
 * the pair to compare by cloning a profile and changing one thing, either one level lower or one
 * extra sponsor. GetNewItems then checks every catalog item's unlock condition against both
 * profiles and keeps the items unlocked only in the newer one. GetSponsoredItems instead matches
 * items whose sponsor conditions name a given sponsor. All results pass through SortItemsByPrice,
 * most expensive first.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using SocialFishing.UserProfile;
using SocialFishing.Catalog;


namespace SocialFishing
{
	
	
	/// <summary>
	/// Class is to search unlocked item since last user action
	/// It includes possible level down
	/// </summary>
	internal class UnlockedItemsSearcher
	{
        private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(UnlockedItemsSearcher));

		public static BaseInventoryItem[] SearchUnlockedItems(UPProfile profile)
		{
            // The clone, one level lower, is compared against the current profile. For a level 5
            // profile, the result is the items unlocked at 5 but not at 4. At level 0 there is no
            // lower level, so the result is empty.
            UPProfile oldProfile = profile.CloneProfile();
		    if (oldProfile.Level > 0)
		    {
		        oldProfile.Level--;
		    }
		    else
		    {
		        return new BaseInventoryItem[0];
		    }

            return SortItemsByPrice(GetNewItems(oldProfile, profile));
		}
		
		public static BaseInventoryItem[] SearchSponsorUnlockedItems(UPProfile profile, Sponsor sponsor)
		{
            IxleNor.Debug.Assert(!profile.Sponsors.IsObjectExists(sponsor.XmlModel.id));
            // Here the current profile is the old state, and the clone with the sponsor added is
            // the new state.
            UPProfile newProfile = profile.CloneProfile();
            newProfile.Sponsors.AddObject(sponsor);

            return SortItemsByPrice(GetNewItems(profile, newProfile));
		}

        public static BaseInventoryItem[] GetSponsoredItems(Sponsor sponsor)
        {
            var items = new List<BaseInventoryItem>();
            foreach (BaseInventoryItem item in CatalogManager.Shared.InventoryManager.GetAllItems())
            {
                IxleNor.Debug.Assert(item.UnlockConditionVariants.ConditionVariants.Length <= 1);
                if (item.UnlockConditionVariants.ConditionVariants.Length == 0) continue;

                // An item matches when any condition of any of its variants is a
                // SponsortsCondition listing a sponsor whose XmlModel id equals the given one. Ids
                // are compared with Equals, not by object identity.
                if (Array.Exists(item.UnlockConditionVariants.ConditionVariants, variant => Array.Exists(variant.Conditions, condition =>
                       condition is SponsortsCondition &&
                       Array.Exists(((SponsortsCondition)condition).Sponsors, sponsorObj => sponsorObj.XmlModel.id.Equals(sponsor.XmlModel.id))
                   ))
                )
                {
                    items.Add(item);
                }
            }
            // Logs the sponsor id and how many items matched.
            LOG.Debug("GetSponsoredItems: " + sponsor.XmlModel.id + "/" + items.Count);
            return SortItemsByPrice(items);
        }

        private static BaseInventoryItem[] SortItemsByPrice(List<BaseInventoryItem> items)
        {
            // Sorts the list in place, higher Money first and, on equal Money, higher Coins first.
            // For example, (Money 0, Coins 50), (Money 2, Coins 0) and (Money 0, Coins 90) come
            // out as Money 2, then Coins 90, then Coins 50.
            items.Sort((x, y) =>
            {
                if (x.Cost.XmlModel.Money != y.Cost.XmlModel.Money)
                {
                    return y.Cost.XmlModel.Money.CompareTo(x.Cost.XmlModel.Money);
                }
                else
                {
                    return y.Cost.XmlModel.Coins.CompareTo(x.Cost.XmlModel.Coins);
                }
            });

            return items.ToArray();
        }
	    
	    /// <summary>
		/// Gets new items from current state
		/// </summary>
        private static List<BaseInventoryItem> GetNewItems(UPProfile oldProfile, UPProfile newProfile)
        {
            var items = new List<BaseInventoryItem>();
			foreach(BaseInventoryItem item in CatalogManager.Shared.InventoryManager.GetAllItems())
			{
                // Items with no condition variants are skipped, which keeps the [0] index below in
                // range. The assertion expects at most one variant, so only the first check result
                // is read.
                IxleNor.Debug.Assert(item.UnlockConditionVariants.ConditionVariants.Length <= 1);
                if (item.UnlockConditionVariants.ConditionVariants.Length == 0) continue;

				// An item counts as new only when its conditions pass for newProfile and fail for
				// oldProfile. Items unlocked in both states are left out.
				if (UnlockConditionChecker.CheckUnlockCondition(item.UnlockConditionVariants, newProfile)[0].Result)
                {
                    if (!UnlockConditionChecker.CheckUnlockCondition(item.UnlockConditionVariants, oldProfile)[0].Result)
                    {
                        // here we got new item
                        items.Add (item);
                    }
                }
            }
            
            return items;
		}

        // Проверяет, что у профиля есть все спонсоры из условий Variants
        public static bool IsProfileHasSponsorsForUnlockConditionVariants(UPProfile profile, UnlockConditionVariants unlockConditionVariants)
        {
            // для каждого варианта
            foreach (var variant in unlockConditionVariants.ConditionVariants)
            {
                // для каждого условия в варианте
                foreach (var condition in variant.Conditions)
                {
                    // если это условие "sponsors"
                    if (condition is SponsortsCondition)
                    {
                        // для каждого спонсора из условия
                        foreach (Sponsor conditionSponsor in ((SponsortsCondition)condition).Sponsors)
                        {
                            // Each sponsor named in a condition is looked up among the profile's
                            // sponsors by XmlModel id. The profile's sponsor list is rebuilt as a
                            // List for every lookup.
                            if (!profile.Sponsors.Objects.ToList().Exists(sponsor => (sponsor.XmlModel.id.Equals(conditionSponsor.XmlModel.id))))
                            {
                                // A single missing sponsor in any variant is enough to fail.
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached when every sponsor condition is met, and also when there are no variants or
            // no sponsor conditions at all.
            return true;
        }
    }
}
