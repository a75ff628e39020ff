using SocialFishing.Catalog.XMLModel;

using UnityEngine;

namespace Minigame
{
    /// <summary>
    /// Wrapper for a junk catch with fixed weight, strength and aggressiveness
    /// </summary>
    public class CrapInstance:Catchable
	{
        /// <summary>
        /// Junk always has weight 3, strength 1 and aggressiveness 0.1, and gives no experience and
        /// no asset.
        /// </summary>
        float m_weight=3;
        float m_strenght=1;
        float m_aggressiveness=.1f;

        public CrapInstance()
		{
		}

        public override float Weight { get {return m_weight;} }

        public override float Strenght { get {return m_strenght;} }

		public override float Aggressiveness { get {return m_aggressiveness;} }

        public override int Experience { get { return 0; } }

        /// <summary>
        /// Callers must handle a null asset for junk catches.
        /// </summary>
        public override Asset CatchableAsset { get { return null; } }
	}
}
