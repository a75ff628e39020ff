/*
 * Pairs a raw JMBuilding with its catalog Building type and its BuildingSlot, and keeps the raw
 * type id and slot index in step with them. One constructor makes a fresh raw model for a new
 * building. For each ability of the type, it creates the matching raw property and its wrapper,
 * stamped with currentTime. The other constructor wraps a loaded raw model, resolves the type
 * through CatalogManager and the slot through the given BaseMap, and asserts that each ability's
 * raw property is present.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;

namespace SocialFishing.UserProfile
{
    public class UPBuilding
    {
        private readonly JMBuilding m_buildingRaw;
        private BuildingSlot m_slot;

        private BaseMap m_baseMap;

        private Building m_type;

        /// <summary>
        /// Creates a new raw model from the type's XML id and the slot's XML index.
        /// </summary>
        public UPBuilding(Building type, BuildingSlot slot, DateTime currentTime)
        {
            m_buildingRaw = new JMBuilding {type = type.XmlModel.id, slot = slot.XmlModel.Index};
            m_type = type;
            m_slot = slot;

            // Type returns m_type, so m_type must be assigned before this loop. Each ability is
            // matched by runtime type. An ability listed twice would create a second raw object
            // and replace the first.
            foreach (object ability in Type.Abilities)
            {
                if (ability is CoinsIncome)
                {
                    m_buildingRaw.coins_income = new JMCoinsIncomeProperty();
                    CoinsIncomeProperty = new UPCoinsIncomeProperty(m_buildingRaw.coins_income);
                    // The new property's stored last time is the building's creation time.
                    CoinsIncomeProperty.LastTime = currentTime;
                }

                if (ability is BaitGeneration)
                {
                    m_buildingRaw.bait_generation = new JMBaitGenerationProperty();
                    BaitGenerationProperty = new UPBaitGenerationProperty(m_buildingRaw.bait_generation);
                    BaitGenerationProperty.LastTime = currentTime;
                }

                if (ability is RecordsUnlock)
                {
                    m_buildingRaw.records = new JMRecordsProperty();
                    // The two-argument UPRecordsProperty constructor also gives the building a new
                    // GUID uid and sets its last time.
                    RecordsProperty = new UPRecordsProperty(m_buildingRaw.records, currentTime);
                }
            }
        }

        public UPBuilding(JMBuilding buildingRaw, BaseMap baseMap)
        {
            // m_baseMap must be set before SetSlot(int), which resolves the slot index through it.
            m_baseMap = baseMap;
            m_buildingRaw = buildingRaw;

            // SetType(string) looks the id up in the catalog, so the catalog must be loaded before
            // saved buildings are rebuilt.
            SetType(m_buildingRaw.type);
            SetSlot(m_buildingRaw.slot);

            foreach (object ability in Type.Abilities)
            {
                if (ability is CoinsIncome)
                {
                    // Every ability the catalog type lists must have its raw property in the saved
                    // data. Properties for abilities the type lacks stay null.
                    Debug.Assert(!(buildingRaw.coins_income == null),
                    "coins_income ability is not set, building id: " + m_buildingRaw.type);

                    CoinsIncomeProperty = new UPCoinsIncomeProperty(buildingRaw.coins_income);
                }

                if (ability is BaitGeneration)
                {
                    Debug.Assert(!(buildingRaw.bait_generation == null),
                    "bait_generation ability is not set, building id: " + m_buildingRaw.type);

                    BaitGenerationProperty = new UPBaitGenerationProperty(buildingRaw.bait_generation);
                }

                if (ability is RecordsUnlock)
                {
                    Debug.Assert(!(buildingRaw.records == null),
                    "records ability is not set, building id: " + m_buildingRaw.type);

                    RecordsProperty = new UPRecordsProperty(buildingRaw.records);
                }
            }
        }

        /// <summary>
        /// Same raw instance that the Type and Slot setters update, so it always carries the
        /// current type id and slot index.
        /// </summary>
        public JMBuilding BuildingRaw
        {
            get { return m_buildingRaw; }
        }

        public Building Type
        {
            get { return m_type; }
            set { SetType(value); }
        }

        public BuildingSlot Slot
        {
            get { return m_slot; }
            set { SetSlot(value); }
        }

        /// <summary>
        /// Each of these three is null unless the building's type has the matching ability.
        /// </summary>
        public UPCoinsIncomeProperty CoinsIncomeProperty { get; private set; }
        public UPBaitGenerationProperty BaitGenerationProperty { get; private set; }
        public UPRecordsProperty RecordsProperty { get; private set; }

        /// <summary>
        /// Each SetType and SetSlot overload updates both the resolved object and the raw field
        /// together, so the two never disagree.
        /// </summary>
        private void SetType(string buildingTypeId)
        {
            m_type = CatalogManager.Shared.BuildingManager.GetBuilding(buildingTypeId);
            m_buildingRaw.type = buildingTypeId;
        }

        private void SetType(Building buildingType)
        {
            m_type = buildingType;
            m_buildingRaw.type = buildingType.XmlModel.id;
        }

        private void SetSlot(int slotIndex)
        {
            m_slot = m_baseMap.GetBuildingSlot(slotIndex);
            m_buildingRaw.slot = slotIndex;
        }

        private void SetSlot(BuildingSlot slot)
        {
            m_slot = slot;
            m_buildingRaw.slot = slot.XmlModel.Index;
        }

        public override string ToString()
        {
            return string.Format("[UPBuilding: BuildingRaw={0}, Type={1}, Slot={2}, CoinsIncomeProperty={3}, BaitGenerationProperty={4}]",
                BuildingRaw, Type, Slot, CoinsIncomeProperty, BaitGenerationProperty);
        }
    }
}
