/*
 * Every change is made through the owner manager: a multi-step action runs between its BeginUpdate
 * and EndUpdate, and UpdateProfile is called after each state change. Breeding and removing are
 * stored on each population as a State plus a GrowthTime, and both timers count from that
 * GrowthTime. The readers (capacity, attraction, cost to breed) first call FinishElapsedProcesses,
 * so counts always reflect processes whose time is up. Unlock checks look only at the profile's
 * buildings, while lock reasons list catalog buildings. Profile must be assigned before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SocialFishing.Catalog;
using SocialFishing.ShopAndInventory;
using iGUI;
using Debug = IxleNor.Debug;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// The player's lakes: buying them, and the fish populations in them. A population steps
    /// through the amounts small, normal, abundant: an added or bought fish starts small and grows
    /// to normal by breeding at once; a normal population can be bred to abundant; removing takes
    /// it one step down and out of the lake below small. A normal or abundant population is fully
    /// owned: it gives its attraction and counts towards the lake's collections.
    /// Processes whose time has run out are finished lazily, when the lakes are next asked about.
    /// </summary>
    public class UserProfileLakesManager
    {
        private static ILog LOG = LogManager.GetLogger(typeof (UserProfileLakesManager));

        /// <summary>
        /// Invented (neither the catalog nor ProfileManagerConstants gives one): a breeding step,
        /// small to normal or normal to abundant, takes 8 hours.
        /// </summary>
        private static readonly TimeSpan BreedingTime = TimeSpan.FromHours(8);

        /// <summary>
        /// Invented: a removing step takes 1 hour.
        /// </summary>
        private static readonly TimeSpan RemovingTime = TimeSpan.FromHours(1);

        /// <summary>
        /// Owner manager. It supplies the inventory and the BeginUpdate/EndUpdate/UpdateProfile
        /// calls that wrap every change here.
        /// </summary>
        private global::UserProfileManager m_manager;

        public UserProfileLakesManager(global::UserProfileManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Every member dereferences this except FinishElapsedProcesses, which returns early while
        /// it is null.
        /// </summary>
        public UPProfile Profile { get; set; }

        #region Unlocking

        // A process is unlocked by owning a building with the FishBreedingUnlock ability that allows it.
        public bool IsFishAddingUnlocked()
        {
            return HasBreedingAbility(x => x.AllowToStore);
        }

        public bool IsFishBreedingUnlocked()
        {
            return HasBreedingAbility(x => x.AllowToBreed);
        }

        public bool IsFishRemovingUnlocked()
        {
            return HasBreedingAbility(x => x.AllowToRemove);
        }

        public AdditionalLockReason[] GetLockReasonsForAdding()
        {
            return GetLockReasons(x => x.AllowToStore);
        }

        public AdditionalLockReason[] GetLockReasonsForBreeding()
        {
            return GetLockReasons(x => x.AllowToBreed);
        }

        public AdditionalLockReason[] GetLockReasonsForRemoving()
        {
            return GetLockReasons(x => x.AllowToRemove);
        }

        /// <summary>
        /// Looks only at buildings the profile already owns. GetLockReasons looks at every catalog
        /// building instead, so the two answer "is it open now" and "what would open it".
        /// </summary>
        private bool HasBreedingAbility(Func<FishBreedingUnlock, bool> allows)
        {
            return UserProfileBuildingsManager.GetAllBuildingsFromProfile(Profile)
                .Any(x => AllowsBy(x.Type, allows));
        }

        /// <summary>
        /// One reason per catalog building that would unlock the process: "Requires building".
        /// </summary>
        private AdditionalLockReason[] GetLockReasons(Func<FishBreedingUnlock, bool> allows)
        {
            return CatalogManager.Shared.BuildingManager.GetAllBuildings()
                .Where(x => AllowsBy(x, allows))
                .Select(x => new AdditionalLockReason(x.XmlModel.Name,
                    Localization.Translate("IDS_UNLOCK_CONDITION_ITEM_LONG", x.XmlModel.Name)))
                .ToArray();
        }

        /// <summary>
        /// A building with no FishBreedingUnlock ability never allows a process, so the predicate
        /// only runs on a real ability.
        /// </summary>
        private static bool AllowsBy(Building building, Func<FishBreedingUnlock, bool> allows)
        {
            FishBreedingUnlock ability = building.GetAbility<FishBreedingUnlock>();
            return ability != null && allows(ability);
        }

        #endregion

        #region Lakes

        public bool IsLakeOwned(Lake lake)
        {
            // Ownership is keyed by the catalog lake's XmlModel id, not by object identity.
            return Profile.Lakes.IsObjectExists(lake.XmlModel.id);
        }

        public void GetLakeBuyPrice(Lake lake, out int price, out Currency currency)
        {
            UserProfileResourcesHelper.ExtractCost(lake.XmlModel.BuyingCost.Cost, out price, out currency);
        }

        public void BuyLake(Lake lake)
        {
            // A purchase requires the lake not to be owned yet. Only the debug assertion checks
            // this.
            Debug.Assert(!IsLakeOwned(lake), "Lake is already owned", "lake: {0}", lake);
            int price;
            Currency currency;
            GetLakeBuyPrice(lake, out price, out currency);
            LOG.Info("BuyLake: " + lake.XmlModel.id);
            // The payment, the new lake and the bought event all fall between one BeginUpdate and
            // EndUpdate. The event is raised only after the lake is in the profile.
            m_manager.BeginUpdate();
            Pay(price, currency);
            Profile.Lakes.AddObject(new UPLake(lake, MainTimer.Now));
            GameEventsManager.SharedInstance.OnLakeWasBought(lake);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Species a newly bought lake starts with, as UPLake seeds them.
        /// </summary>
        public int GetLakeFishInitialCapacityTaken(Lake lake)
        {
            // Species that are restricted or start at none are skipped. For example, a lake with
            // four species, one restricted and one starting at none, starts with 2 taken.
            return lake.FishSpecies.Count(x => !x.XmlModel.Restricted && x.StartAmount != FishSpeciesAmount.none);
        }

        public int GetLakeFishCapacityTaken(UPLake lake)
        {
            // Elapsed processes are finished before counting. A small population whose removing
            // time has run out leaves the lake here and frees its slot.
            FinishElapsedProcesses();
            return lake.FishPopulation.Objects.Length;
        }

        public bool IsLakeFull(UPLake lake)
        {
            // Every population counts towards capacity, whatever its amount or state, including a
            // small one still breeding. With a maximum of 5, a fifth population makes the lake
            // full.
            return GetLakeFishCapacityTaken(lake) >= lake.LakeDescription.XmlModel.MaximumFishSpeciesNumber;
        }

        /// <summary>
        /// The attraction of the fully owned species plus that of the completed collections.
        /// </summary>
        public int GetLakeAttraction(UPLake lake)
        {
            FinishElapsedProcesses();
            // Small populations add nothing. For example, a normal species of attraction 3, an
            // abundant one of 5 and a small one of 4 give 8, plus any complete collections.
            int attraction = lake.FishPopulation.Objects.Where(IsFullyOwned).Sum(x => x.Species.XmlModel.AttractionLevel);
            foreach (FishCollectionEntry entry in lake.LakeDescription.FishCollections)
            {
                if (IsLakeFishCollectionComplete(lake, entry))
                    attraction += entry.Collection.XmlModel.AttractionLevel;
            }
            return attraction;
        }

        #endregion

        #region Populations

        public static UPFishPopulation GetLakeFishPopulation(UPLake lake, FishSpecies species)
        {
            // Callers treat a null result as "species not in this lake".
            return lake.FishPopulation.GetObjectByIdentifier(species.XmlModel.id);
        }

        public static int GetLakeFishFullyOwnedInCollection(UPLake lake, FishCollectionEntry entry)
        {
            // Counts the entry's species whose population exists and is normal or abundant. A
            // species missing from the lake counts as not owned.
            return entry.Species.Count(x =>
            {
                UPFishPopulation population = GetLakeFishPopulation(lake, x.FishSpecies);
                return population != null && IsFullyOwned(population);
            });
        }

        public static bool IsLakeFishCollectionComplete(UPLake lake, FishCollectionEntry entry)
        {
            // The count over the entry's species is measured against the length of the
            // collection's own species list. For example, a collection of 3 species becomes
            // complete when 3 of them are normal or abundant.
            return GetLakeFishFullyOwnedInCollection(lake, entry) >= entry.Collection.FishSpecies.Length;
        }

        private static bool IsFullyOwned(UPFishPopulation population)
        {
            // A small population, even one breeding towards normal, is not fully owned.
            return population.Amount == FishSpeciesAmount.normal || population.Amount == FishSpeciesAmount.abundant;
        }

        /// <summary>
        /// Puts a fish of the species from the inventory into the lake.
        /// </summary>
        public void AddFishToLake(UPLake lake, FishSpecies species)
        {
            UPFish fish = m_manager.Inventory.GetFishFromInventory(species);
            // The fish must be in the inventory. A null fish is only caught by the debug
            // assertion.
            Debug.Assert(fish != null, "No fish in inventory", "species: {0}", species);
            m_manager.BeginUpdate();
            // The inventory fish is taken out before the population is created, inside the same
            // update.
            Profile.Fishes.RemoveObject(fish);
            PutFishIntoLake(lake, species);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Pays the species' buying price and puts the fish into the lake.
        /// </summary>
        public void BuyFishToLake(UPLake lake, FishSpecies species)
        {
            m_manager.BeginUpdate();
            // The catalog cost is checked and then deducted with a count of 1 before the fish is
            // placed.
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, species.XmlModel.BuyingPrice.Cost, 1);
            UserProfileResourcesHelper.DeductCost(Profile, species.XmlModel.BuyingPrice.Cost, 1);
            PutFishIntoLake(lake, species);
            m_manager.EndUpdate();
        }

        private void PutFishIntoLake(UPLake lake, FishSpecies species)
        {
            // Preconditions: the species is not yet in the lake and the lake has a free slot.
            // IsLakeFull also finishes any elapsed processes first.
            Debug.Assert(GetLakeFishPopulation(lake, species) == null, "Fish already in lake", "species: {0}", species);
            Debug.Assert(!IsLakeFull(lake), "Lake is full", "lake: {0}", lake.LakeDescription);
            UPFishPopulation population = new UPFishPopulation(species, MainTimer.Now, FishSpeciesAmount.small);
            // The population is marked Breeding at once, so FinishElapsedProcesses raises it to
            // normal once BreedingTime has passed since its GrowthTime.
            population.State = UPFishPopulation.FP_STATE.Breeding;
            lake.FishPopulation.AddObject(population);
            GameEventsManager.SharedInstance.OnFishAddedToLake(lake.LakeDescription, species);
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Invented: breeding costs the species' buying price.
        /// </summary>
        public void GetCostToBreed(UPFishPopulation population, out int amount, out Currency currency)
        {
            // Pending finishes run first, as in the other readers, even though the price depends
            // only on the species.
            FinishElapsedProcesses();
            UserProfileResourcesHelper.ExtractCost(population.Species.XmlModel.BuyingPrice.Cost, out amount, out currency);
        }

        /// <summary>
        /// Invented: removing costs as much as breeding.
        /// </summary>
        public void GetCostToRemove(UPFishPopulation population, out int amount, out Currency currency)
        {
            GetCostToBreed(population, out amount, out currency);
        }

        public void GetCostToFinishBreeding(UPFishPopulation population, out int amount, out Currency currency)
        {
            GetCostToFinish(population, BreedingTime, out amount, out currency);
        }

        public void GetCostToFinishRemoving(UPFishPopulation population, out int amount, out Currency currency)
        {
            GetCostToFinish(population, RemovingTime, out amount, out currency);
        }

        /// <summary>
        /// Finishes nothing: the lake window asks this of a population it has just seen breeding or removing.
        /// </summary>
        private void GetCostToFinish(UPFishPopulation population, TimeSpan total, out int amount, out Currency currency)
        {
            // The time left counts from GrowthTime. For example, breeding started 3 hours ago
            // leaves 8h - 3h = 5h, and the helper turns that into money. The currency is always
            // Money here, whatever the breeding price was paid in.
            TimeSpan left = total - (MainTimer.Now - population.GrowthTime);
            amount = UserProfileResourcesHelper.GetMoneyToFinishTimedAction(left, ProfileManagerConstants.MoneyToFinishBreedingOrRemovingBase);
            currency = Currency.Money;
        }

        /// <summary>
        /// The whole time of a breeding step; null when the population is abundant and not breeding.
        /// </summary>
        public TimeSpan? GetTimeToBreed(UPFishPopulation population)
        {
            // Null is returned only for an idle abundant population. A normal idle population, or
            // a small one still breeding, gets the full 8 hours.
            if (population.State != UPFishPopulation.FP_STATE.Breeding && population.Amount == FishSpeciesAmount.abundant)
                return null;
            return BreedingTime;
        }

        public TimeSpan? GetTimeToRemove(UPFishPopulation population)
        {
            // Every population gets the same hour, whatever its state or amount.
            return RemovingTime;
        }

        public void StartBreeding(UPFishPopulation population)
        {
            // Breeding can only start from idle at normal, because abundant is the top amount and
            // small is already breeding.
            Debug.Assert(population.State == UPFishPopulation.FP_STATE.Idle && population.Amount == FishSpeciesAmount.normal,
                "Cannot breed", "population: {0}", population);
            int amount;
            Currency currency;
            GetCostToBreed(population, out amount, out currency);
            StartProcess(population, UPFishPopulation.FP_STATE.Breeding, amount, currency);
        }

        public void StartRemoving(UPFishPopulation population)
        {
            // Removing can start from any idle amount. From small it takes the population out of
            // the lake.
            Debug.Assert(population.State == UPFishPopulation.FP_STATE.Idle, "Cannot remove", "population: {0}", population);
            int amount;
            Currency currency;
            GetCostToRemove(population, out amount, out currency);
            StartProcess(population, UPFishPopulation.FP_STATE.Removing, amount, currency);
        }

        /// <summary>
        /// Payment comes first, then the state and the new GrowthTime. That GrowthTime is the
        /// starting point that both FinishElapsedProcesses and GetCostToFinish measure from.
        /// </summary>
        private void StartProcess(UPFishPopulation population, UPFishPopulation.FP_STATE state, int amount, Currency currency)
        {
            m_manager.BeginUpdate();
            Pay(amount, currency);
            population.State = state;
            population.GrowthTime = MainTimer.Now;
            m_manager.UpdateProfile();
            m_manager.EndUpdate();
        }

        public void SpeedupBreeding(UPFishPopulation population)
        {
            int amount;
            Currency currency;
            GetCostToFinishBreeding(population, out amount, out currency);
            Speedup(population, amount, currency);
        }

        public void SpeedupRemoving(UPFishPopulation population)
        {
            int amount;
            Currency currency;
            GetCostToFinishRemoving(population, out amount, out currency);
            Speedup(population, amount, currency);
        }

        private void Speedup(UPFishPopulation population, int amount, Currency currency)
        {
            if (population.State == UPFishPopulation.FP_STATE.Idle)
                return; // finished while the cost was read
            m_manager.BeginUpdate();
            Pay(amount, currency);
            // The speedup price is paid and the step is finished at once, instead of waiting for
            // the timer.
            FinishProcess(FindLake(population), population);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Stops breeding without refund; a fish still being added leaves the lake.
        /// </summary>
        public void CancelBreeding(UPFishPopulation population)
        {
            UPLake lake = FindLake(population);
            // A population still at small has never been fully owned, so cancelling removes it.
            // Otherwise it goes back to idle with its amount and GrowthTime unchanged.
            if (population.Amount == FishSpeciesAmount.small)
                lake.FishPopulation.RemoveObject(population);
            else
                population.State = UPFishPopulation.FP_STATE.Idle;
            m_manager.UpdateProfile();
        }

        public void CancelRemoving(UPFishPopulation population)
        {
            // Amount is left as it was. No payment is returned.
            population.State = UPFishPopulation.FP_STATE.Idle;
            m_manager.UpdateProfile();
        }

        #endregion

        #region Processes

        /// <summary>
        /// Finishes every breeding and removing whose time has run out, saving once if any did.
        /// </summary>
        public void FinishElapsedProcesses()
        {
            if (Profile == null)
                return;
            DateTime now = MainTimer.Now;
            // Populations are collected first and finished after the scan, because a finished
            // removal can take a population out of its lake's list.
            List<KeyValuePair<UPLake, UPFishPopulation>> finished = new List<KeyValuePair<UPLake, UPFishPopulation>>();
            foreach (UPLake lake in Profile.Lakes.Objects)
            {
                foreach (UPFishPopulation population in lake.FishPopulation.Objects)
                {
                    // The times are inclusive. Breeding started exactly 8 hours ago finishes now,
                    // while a removal started 59 minutes ago does not.
                    if ((population.State == UPFishPopulation.FP_STATE.Breeding && now - population.GrowthTime >= BreedingTime) ||
                        (population.State == UPFishPopulation.FP_STATE.Removing && now - population.GrowthTime >= RemovingTime))
                        finished.Add(new KeyValuePair<UPLake, UPFishPopulation>(lake, population));
                }
            }
            // When nothing is due, no update is opened and nothing is saved.
            if (finished.Count == 0)
                return;
            m_manager.BeginUpdate();
            foreach (KeyValuePair<UPLake, UPFishPopulation> item in finished)
                FinishProcess(item.Key, item.Value);
            m_manager.EndUpdate();
        }

        private void FinishProcess(UPLake lake, UPFishPopulation population)
        {
            LOG.DebugFormat("FinishProcess: {0}", population);
            if (population.State == UPFishPopulation.FP_STATE.Breeding)
            {
                // The collections that are already complete are recorded before the amount rises,
                // so the event fires only for newly completed ones. Going from small to normal can
                // complete a collection. Going from normal to abundant never changes ownership, so
                // no event fires then.
                FishCollectionEntry[] wereComplete = lake.LakeDescription.FishCollections.Where(x => IsLakeFishCollectionComplete(lake, x)).ToArray();
                // This relies on the amount order small, normal, abundant, so +1 moves exactly one
                // step up.
                population.Amount = population.Amount + 1;
                population.State = UPFishPopulation.FP_STATE.Idle;
                foreach (FishCollectionEntry entry in lake.LakeDescription.FishCollections)
                {
                    if (!wereComplete.Contains(entry) && IsLakeFishCollectionComplete(lake, entry))
                        GameEventsManager.SharedInstance.OnFishSpeciesCollectionWasCompleted(entry.Collection);
                }
            }
            else if (population.State == UPFishPopulation.FP_STATE.Removing)
            {
                population.State = UPFishPopulation.FP_STATE.Idle;
                // A small population leaves the lake entirely. A larger one steps down once, so
                // abundant becomes normal and stays fully owned.
                if (population.Amount == FishSpeciesAmount.small)
                    lake.FishPopulation.RemoveObject(population);
                else
                    population.Amount = population.Amount - 1;
                // The removal event is raised in both cases with the population's species.
                GameEventsManager.SharedInstance.OnRemoveFishFromLake(lake.LakeDescription, population.Species);
            }
            m_manager.UpdateProfile();
        }

        private UPLake FindLake(UPFishPopulation population)
        {
            // First throws InvalidOperationException when the population belongs to no owned lake.
            return Profile.Lakes.Objects.First(x => x.FishPopulation.Objects.Contains(population));
        }

        private void Pay(int amount, Currency currency)
        {
            // Enough money or coins is asserted before the deduction. Saving is left to the
            // caller's UpdateProfile or EndUpdate.
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, amount, currency);
            UserProfileResourcesHelper.DeductCost(Profile, amount, currency);
        }

        #endregion
    }
}
