/*
 * Pairs a catalog Loot item with its raw JMLoot, which holds the loot id and a count, and exposes
 * the pair as a countable inventory item.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPLoot : IUPCountableItem
    {
        private readonly JMLoot m_lootRaw;
        private Loot m_loot;

        public UPLoot(Loot lootItem)
        {
            m_lootRaw = new JMLoot {loot = lootItem.XmlModel.id};
            m_loot = lootItem;
        }

        public UPLoot(JMLoot lootRaw)
        {
            m_lootRaw = lootRaw;
            // Resolves the stored id through the catalog, so the catalog must already hold that
            // loot.
            SetLoot(m_lootRaw.loot);
        }

        public JMLoot LootRaw
        {
            get { return m_lootRaw; }
        }

        public Loot LootItem
        {
            get { return m_loot; }
            set { SetLoot(value); }
        }

        /// <summary>
        /// Reads and writes the raw count directly, with no range check.
        /// </summary>
        public int Count
        {
            get { return m_lootRaw.count; }
            set { m_lootRaw.count = value; }
        }

        private void SetLoot(string lootId)
        {
            m_loot = CatalogManager.Shared.LootsManager.GetLoot(lootId);
            m_lootRaw.loot = lootId;
        }

        /// <summary>
        /// Setting a new Loot also rewrites the raw id, so saved data follows the change.
        /// </summary>
        private void SetLoot(Loot loot)
        {
            m_loot = loot;
            m_lootRaw.loot = loot.XmlModel.id;
        }


        public override string ToString()
        {
            return string.Format("[UPLoot: LootItem={0}, Count={1}]", LootItem,
                Count);
        }

        #region Implementation of IUPCountableItem

        /// <summary>
        /// Alias for Count: both read and write m_lootRaw.count.
        /// </summary>
        public int Amount
        {
            get { return Count; }
            set { Count = value; }
        }

        /// <summary>
        /// Returns LootItem, so the catalog Loot is the countable type.
        /// </summary>
        public ICountableInventoryItem CountableType
        {
            get { return LootItem; }
        }

        #endregion
    }
}
