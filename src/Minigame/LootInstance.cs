using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;

namespace Minigame
{
    /// <summary>
    /// Wrapper for a catch calculation that resulted in a loot item. Used to deliver the results of a catch calculation.
    /// </summary>
    public class LootInstance:Catchable
    {
        Loot m_loot;
        float m_strenght;
        float m_weight;
        float m_aggressiveness;
        int m_experience;

        /// <summary>
        /// Argument order is aggressiveness before strength, unlike the field order; swapping them
        /// silently mixes the values.
        /// </summary>
        public LootInstance(Loot loot, float weight, float aggressiveness, float strenght, int experience)
        {
            m_loot=loot;
            m_weight=weight;
            m_strenght=strenght;
            m_aggressiveness=aggressiveness;
			m_experience=experience;
        }

        /// <summary>
        /// Unlike junk, the asset comes from the loot catalog entry.
        /// </summary>
        public override Asset CatchableAsset { get { return m_loot.XmlModel.Image; } }

        public override float Weight { get {return m_weight;} }

        public override float Strenght { get {return m_strenght;} }

        public override float Aggressiveness { get {return m_aggressiveness; } }

        public override int Experience { get { return m_experience; } }

        public Loot LootItem { get { return m_loot; } }
    }
}
