using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog;
using IxleNor;
using iGUI;
using log4net;

namespace SocialFishing.UserProfile
{
    public class UserProfileBuildingsManager
    {
        private UserProfileManager m_manager;
        private BaseMap[] m_cachedBaseMaps;
        private UPBaseMap[] m_cachedUPBaseMaps;

        public UserProfileBuildingsManager(UserProfileManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Shared logger used by every instance of this class.
        /// </summary>
        private static readonly ILog LOG =
            LogManager.GetLogger(typeof(UserProfileBuildingsManager));

        public UPProfile Profile { get; private set; }

        /// <summary>
        /// Subscribes to lake purchases, because buying a lake adds a map and both base-map caches
        /// would otherwise go stale. Calling Init twice without Reset subscribes the handler twice.
        /// </summary>
        public void Init(UPProfile profile)
        {
            GameEventsManager.SharedInstance.LakeWasBought += HandleLakeWasBought;
            // Clears both caches before the new profile is assigned, so no map from an earlier
            // profile is kept.
            ClearBuildingCaches();
            Profile = profile;
        }

        public void Reset()
        {
            GameEventsManager.SharedInstance.LakeWasBought -= HandleLakeWasBought;
            Profile = null;
        }

        /// <summary>
        /// Clears both caches, since a newly bought lake adds its slots and profile map.
        /// </summary>
        private void HandleLakeWasBought(Lake lake)
        {
            ClearBuildingCaches();
        }

        private void ClearBuildingCaches()
        {
            m_cachedBaseMaps = null;
            m_cachedUPBaseMaps = null;
        }

        /// <summary>
        /// Gets all <see cref="BaseMap"/>s from catalog (which contains all possible <see cref="BuildingSlot"/>s).
        /// </summary>
        /// <returns>An array of <see cref="BaseMap"/>s.</returns>
        private BaseMap[] GetAllBaseMapsFromCatalog()
        {
            // The catalog list is built once and reused until ClearBuildingCaches runs. The field
            // map is always first, followed by the lakes.
            if (m_cachedBaseMaps == null)
            {
                var allBaseMaps = new List<BaseMap>();
                allBaseMaps.Add(CatalogManager.Shared.PlayerSiteManager.FieldMap);
                ContainerHelper.AddRange<BaseMap>(allBaseMaps, CatalogManager.Shared.PlayerSiteManager.GetAllLakes());
                m_cachedBaseMaps = allBaseMaps.ToArray();
            }
            return m_cachedBaseMaps;
        }

        /// <summary>
        /// Gets all <see cref="UPBaseMap"/>s from profile.
        /// </summary>
        /// <returns>An array of <see cref="UPBaseMap"/>s.</returns>
        private UPBaseMap[] GetAllUPBaseMapsFromProfile()
        {
            // Caches the profile's maps. Changes to Profile.Lakes are only picked up after a lake
            // purchase event or Init.
            if (m_cachedUPBaseMaps == null)
            {
                var allBaseMaps = new List<UPBaseMap>();
                allBaseMaps.Add(Profile.Field);
                ContainerHelper.AddRange<UPBaseMap>(allBaseMaps, Profile.Lakes.Objects);
                m_cachedUPBaseMaps = allBaseMaps.ToArray();
            }
            return m_cachedUPBaseMaps;
        }

        /// <summary>
        /// Finds and returns <see cref="UPBaseMap"/> of the profile corresponding to a given <see cref="BuildingSlot"/>.
        /// </summary>
        /// <param name="buildingSlotInfo">Input building slot state.</param>
        /// <returns>An <see cref="UPBaseMap"/> that conains the given building slot or null if such map doesn't exist.</returns>
        private UPBaseMap FindUPBaseMapForSlot(BuildingSlot buildingSlotInfo)
        {
            // Maps the catalog slot to its catalog map, then to the matching profile map. Returns
            // null for a lake the player does not own.
            var baseMap = FindBaseMapForSlot(buildingSlotInfo);
            LOG.Debug(baseMap);
            if (baseMap is FieldMap)
            {
                return Profile.Field;
            }
            if (baseMap is Lake)
            {
                return Profile.Lakes.Objects.FirstOrDefault(x => x.LakeDescription == baseMap);
            }
            return null;
        }

        /// <summary>
        /// Finds and returns <see cref="UPBaseMap"/> of the profile corresponding to a given <see cref="UPBuilding"/>
        /// </summary>
        /// <param name="buildingState">Input building state.</param>
        /// <returns>An <see cref="UPBaseMap"/> that conains the given building or null if such map doesn't exist.</returns>
        private UPBaseMap FindUPBaseMapForBuilding(UPBuilding buildingState)
        {
            return GetAllUPBaseMapsFromProfile().FirstOrDefault(x => x.Buildings.Objects.Contains(buildingState));
        }

        /// <summary>
        /// Finds and returns <see cref="BaseMap"/> corresponding to a given <see cref="BuildingSlot"/>.
        /// </summary>
        /// <param name="buildingSlotInfo">Input building slot.</param>
        /// <returns>An <see cref="BaseMap"/> that conains the given building slot or null if such map doesn't exist.</returns>
        private BaseMap FindBaseMapForSlot(BuildingSlot buildingSlotInfo)
        {
            return GetAllBaseMapsFromCatalog().FirstOrDefault(x => x.GetAllBuildingSlots().Contains(buildingSlotInfo));
        }

        /// <summary>
        /// Finds and returns <see cref="BaseMap"/> corresponding to the slot occupied by a given <see cref="UPBuilding"/>
        /// </summary>
        /// <param name="buildingState">Input building state.</param>
        /// <returns>An <see cref="BaseMap"/> that conains a slot occupiced by the given building or null if such map doesn't exist.</returns>
        private BaseMap FindBaseMapForBuilding(UPBuilding buildingState)
        {
            return FindBaseMapForSlot(buildingState.Slot);
        }

        /// <summary>
        /// Returns whether a specified slot can be occupied by a specified building.
        /// </summary>
        /// <param name="buildingSlotInfo">Slot in question.</param>
        /// <param name="buildingInfo">Building to occupy the slot.</param>
        /// <returns>Is the specified building slot suitable for the building?</returns>
        private bool IsSlotSuitableForBuilding(BuildingSlot buildingSlotInfo, Building buildingInfo)
        {
            return buildingInfo.BuildingSlotTypes.Contains(buildingSlotInfo.SlotType);
        }

        /// <summary>
        /// Is this slot blocked by a building in one of its blocking slots?
        /// </summary>
        /// <param name="slot">Slot in question.</param>
        /// <returns>Is any of the slot's blocking slots occupied?</returns>
        public bool IsSlotBlocked(BuildingSlot slot)
        {
            // True if any slot listed in BlockedBuildingSlots holds a building. Throws when one of
            // those slots belongs to a lake the player does not own, because upBaseMap is then
            // null.
            foreach (var buildingSlot in from buildingSlot in slot.BlockedBuildingSlots let upBaseMap = FindUPBaseMapForSlot(buildingSlot) let desierd = upBaseMap.Buildings.Objects.FirstOrDefault(x => x.Slot == buildingSlot) where desierd != null select buildingSlot)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Determines whether there are any valid empty slots for building of a specified <see cref="Building"/> type.
        /// </summary>
        /// <param name="building">A <see cref="Building"/> that we want to determine place for.</param>
        /// <returns>Are there any valid empty slots for the given building?</returns>
        public bool AreThereValidEmptySlotsForBuilding(Building building)
        {
            // Only slots of owned maps count, and occupied slots of unsuitable types are filtered
            // out because they cannot appear in emptyValidSlots anyway.
            var occupiedSites =
                GetAllUPBaseMapsFromProfile().
                    SelectMany(upBaseMap => upBaseMap.Buildings.Objects).
                    Select(upBuilding => upBuilding.Slot).
                    Where(slot => IsSlotSuitableForBuilding(slot, building));
            var emptyValidSlots =
                GetAllUPBaseMapsFromProfile().
                    Select(upBaseMap => upBaseMap.GetBaseMap()).
                    SelectMany(baseMap => baseMap.GetAllBuildingSlots()).
                        Where(slot => IsSlotSuitableForBuilding(slot, building) && !IsSlotBlocked(slot));
            // The subtraction uses reference equality on slot objects, so catalog slots must be
            // the same instances that buildings hold.
            var emptyUsableSlots = emptyValidSlots.Except(occupiedSites);
            return emptyUsableSlots.FirstOrDefault() != null;
        }


        public void GetBuildingBuyPrice(Building building, out int price, out Currency currency)
        {
            UserProfileResourcesHelper.ExtractCost(building.XmlModel.Cost, out price, out currency);
        }

        /// <summary>
        /// Refunds half the cost, rounded down. A coin cost of 15 gives 7 coins. A money cost is
        /// converted at 250 coins each, so a money cost of 3 gives 375 coins. The refund is always
        /// paid in coins, and a building with no cost refunds 0.
        /// </summary>
        public void GetBuildingSellPrice(Building building, out int price, out Currency currency)
        {
            const float percentage = 0.5f;
            var cost = building.XmlModel.Cost;
            if (cost.Coins > 0)
            {
                price = (int)Math.Floor(cost.Coins * percentage);
                currency = Currency.Coins;
            }
            else if (cost.Money > 0)
            {
                price = (int)Math.Floor(cost.Money * ProfileManagerConstants.MoneyToCoinsConversionRate * percentage);
                currency = Currency.Coins;
            }
            else
            {
                price = 0;
                currency = Currency.Coins;
            }
        }

        /// <summary>
        /// Determines whether player has a building of specified type.
        /// </summary>
        /// <param name="buildingType">Desired building type.</param>
        /// <returns>Whether player has the building of specified type. </returns>
        public bool HaveBuildingOfType(Building buildingType)
        {
            return
                GetAllUPBaseMapsFromProfile().
                    SelectMany(upBaseMap => upBaseMap.Buildings.Objects).
                    FirstOrDefault(building => building.Type == buildingType) != null;
        }

        /// <summary>
        /// Tries to check whether a specified building is at some lake.
        /// </summary>
        /// <param name="building">Building in question.</param>
        /// <returns>If building is present at some lake - that lake. null otherwise.</returns>
        public UPLake GetLakeOfBuilding(UPBuilding building)
        {
            return Profile.Lakes.Objects.FirstOrDefault(x => x.Buildings.Objects.Contains(building));
        }

        /// <summary>
        /// Returns the longest collection period among the building's abilities, in seconds.
        /// CollectionPeriod is multiplied by 60, so a value of 30 gives 1800. RecordsUnlock counts
        /// as one day, 86400 seconds. A building with none of these abilities returns 0.
        /// </summary>
        public int GetBuildingMaxGenerationPeriodSeconds(Building buildingType)
        {
            const int SecondsInDay = 24 * 60 * 60;

            var coinsIncomeAbility = buildingType.GetAbility<CoinsIncome>();
            var baitGenerationAbility = buildingType.GetAbility<BaitGeneration>();
            var recordsUnlockAbility = buildingType.GetAbility<RecordsUnlock>();

            var res = 0;
            if (coinsIncomeAbility != null)
            {
                var period = (int) (coinsIncomeAbility.CollectionPeriod*60.0f);
                if (period > res)
                {
                    res = period;
                }
            }
            if (baitGenerationAbility != null)
            {
                var period = (int)(baitGenerationAbility.CollectionPeriod * 60.0f);
                if (period > res)
                {
                    res = period;
                }
            }
            if (recordsUnlockAbility != null)
            {
                int period = SecondsInDay;
                if (period > res)
                {
                    res = period;
                }
            }
            return res;
        }

        /// <summary>
        /// Static so it can read any profile, such as a friend's. Field buildings come first, then
        /// lake buildings.
        /// </summary>
        public static IEnumerable<UPBuilding> GetAllBuildingsFromProfile(UPProfile profile)
        {
            var buildingsOnLakes = profile.Lakes.Objects.SelectMany(x => x.Buildings.Objects);
            return profile.Field.Buildings.Objects.Concat(buildingsOnLakes);
        }

        #region Commands.

        public UPBuilding BuyBuilding(Building buildingInfo, BuildingSlot buildingSlotInfo)
        {
            // The building is added before the cost check, so if that assert fails the map already
            // holds the new building.
            var upBaseMap = FindUPBaseMapForSlot(buildingSlotInfo);
            Debug.Assert(upBaseMap != null, "Specified building slot is not contained in field nor lakes", "buildingSlot: {0}", buildingSlotInfo);
            var oldUPBuilding = upBaseMap.Buildings.Objects.FirstOrDefault(x => x.Slot == buildingSlotInfo);
            Debug.Assert(oldUPBuilding == null, "Specified slot is already occupied", "buildingSlot: {0} old building: {1} new building: {2}",
                         buildingSlotInfo, oldUPBuilding, buildingInfo);
            var newUPBuilding = new UPBuilding(buildingInfo, buildingSlotInfo, MainTimer.Now);
            upBaseMap.Buildings.AddObject(newUPBuilding);

            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, buildingInfo.XmlModel.Cost, 1);
            UserProfileResourcesHelper.DeductCost(Profile, buildingInfo.XmlModel.Cost, 1);
            // The event fires before UpdateProfile, so handlers see the changed profile before it
            // is saved.
            GameEventsManager.SharedInstance.OnBuildingWasBuilt(buildingInfo);
            m_manager.UpdateProfile();
            return newUPBuilding;
        }

        public void MoveBuilding(UPBuilding buildingState, BuildingSlot buildingSlotInfo)
        {

            var oldUpBaseMap = FindUPBaseMapForBuilding(buildingState);
            var newUpBaseMap = FindUPBaseMapForSlot(buildingSlotInfo);
            Debug.Assert(oldUpBaseMap != null, "Specified building is not contained in field nor lakes", "buildingState: {0}", buildingState);
            Debug.Assert(newUpBaseMap != null, "Specified building slot is not contained in field nor lakes", "buildingSlot: {0}", buildingSlotInfo);
            Debug.Assert(IsSlotSuitableForBuilding(buildingSlotInfo, buildingState.Type), "Target slot is not suitable for building",
                         "building: {0} slot: {1}", buildingState, buildingSlotInfo);
            // Only checks that the slot is empty. Whether the target slot is blocked is not
            // checked here.
            var oldBuilding = newUpBaseMap.Buildings.Objects.FirstOrDefault(x => x.Slot == buildingSlotInfo);
            Debug.Assert(oldBuilding == null, "Specified target slot is already occupied",
                         "buildingSlot: {0} old building: {1} new building: {2}", buildingSlotInfo, oldBuilding, buildingState);
            // The building is removed before its Slot changes and added afterwards, so it is never
            // listed in two maps at once, even when both maps are the same.
            oldUpBaseMap.Buildings.RemoveObject(buildingState);
            buildingState.Slot = buildingSlotInfo;
            newUpBaseMap.Buildings.AddObject(buildingState);
            m_manager.UpdateProfile();
        }

        public void SwapBuildings(UPBuilding building1, UPBuilding building2)
        {
            var upBaseMap1 = FindUPBaseMapForBuilding(building1);
            var upBaseMap2 = FindUPBaseMapForBuilding(building2);


            Debug.Assert(upBaseMap1 != null, "Specified building is not contained in field nor lakes", "building1: {0}", building1);
            Debug.Assert(upBaseMap2 != null, "Specified building is not contained in field nor lakes", "building2: {0}", building2);
            var slot1 = building1.Slot;
            var slot2 = building2.Slot;
            Debug.Assert(IsSlotSuitableForBuilding(slot1, building2.Type), "slot1 is not suitable for building2", "building1:{0} building2:{1}", building1, building2);
            Debug.Assert(IsSlotSuitableForBuilding(slot2, building1.Type), "slot2 is not suitable for building1", "building1:{0} building2:{1}", building1, building2);

            // Both buildings are removed before either slot is reassigned. This keeps the swap
            // correct when both buildings sit on the same map.
            upBaseMap1.Buildings.RemoveObject(building1);
            upBaseMap2.Buildings.RemoveObject(building2);
            building2.Slot = slot1;
            building1.Slot = slot2;
            upBaseMap1.Buildings.AddObject(building2);
            upBaseMap2.Buildings.AddObject(building1);

            m_manager.UpdateProfile();
        }

        public void SellBuilding(UPBuilding buildingState)
        {
            var upBaseMap = FindUPBaseMapForBuilding(buildingState);
            Debug.Assert(upBaseMap != null, "Specified building is not contained in field nor lakes", "buildingState: {0}", buildingState);
            // The refund is based on the building type's catalog cost, not on what the player
            // actually paid.
            upBaseMap.Buildings.RemoveObject(buildingState);
            int sellPrice;
            Currency currency;
            GetBuildingSellPrice(buildingState.Type, out sellPrice, out currency);
            UserProfileResourcesHelper.AppendCost(Profile, sellPrice, currency);
            GameEventsManager.SharedInstance.OnBuildingWasSold(buildingState.Type, sellPrice, currency);
            m_manager.UpdateProfile();
        }

        #endregion Commands.
    }
}
