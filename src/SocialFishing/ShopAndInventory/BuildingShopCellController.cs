/*
 * Shop cell for a building entry. It hands purchases to a subscriber instead of the inventory, and
 * it locks the cell when the profile has no valid empty slot for the building. The lock carries a
 * short title plus a long text chosen by building id.
 */
using System;
namespace SocialFishing.ShopAndInventory
{
    public class BuildingShopCellController : ShopItemCellController<Catalog.Building>
    {
        /// <summary>
        /// Buy raises this with the building. With no subscriber, a buy click does nothing, and no
        /// sound plays either.
        /// </summary>
        public Action<Catalog.Building> BuyBuildingClicked;

        public BuildingShopCellController(Catalog.Building building)
            : base(building, new BuildingDataProvider(building))
        {
        }

        protected override void Buy()
        {
            if (BuyBuildingClicked != null)
            {
                BuyBuildingClicked(m_itemData);
            }
        }

        protected override AdditionalLockReason[] GetAdditionalLockReasons()
        {
            AdditionalLockReason[] additionalLocks = null;
            // A null return means no extra lock, and the base class then goes on to check the
            // unlock conditions and money.
            if (GameObjectGameSingleton<UserProfileManager>.GetInstance().Buildings.AreThereValidEmptySlotsForBuilding(m_itemData) == false)
            {
                string longTitle = Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_LONG");
                // Each id check may replace the generic long text. The ids differ, so at most one
                // replaces it, and the two competition ids share one text.
                if (m_itemData.XmlModel.id.Equals("building.fishFarm"))
                {
                    longTitle = Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_LONG_FISH_FARM");
                }
                if (m_itemData.XmlModel.id.Equals("building.ichthyologist"))
                {
                    longTitle = Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_LONG_FISH_LAB");
                }
                if (m_itemData.XmlModel.id.Equals("building.totalWeightCompetition") || m_itemData.XmlModel.id.Equals("building.singleWeightCompetition"))
                {
                    longTitle = Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_LONG_RECORD_COMP");
                }
                additionalLocks = new AdditionalLockReason[] {
                    new AdditionalLockReason(
                            Localization.Translate("IDS_UNLOCK_CONDITION_NO_SLOTS_SHORT"),
                            longTitle)
                };
            }
            return additionalLocks;
        }
    }
}
