using SocialFishing.Catalog.XMLModel;

namespace Minigame
{
    /// <summary>
    /// Wraps the calculation for computing a catch in the game
    /// </summary>
    public abstract class Catchable
    {
        /// <summary>
        /// Weight, strength and aggressiveness feed the catch calculation; subclasses decide
        /// whether they are fixed, stored or read from the catalog.
        /// </summary>
        public abstract float Weight { get; }
        public abstract float Strenght { get; }
        public abstract float Aggressiveness { get; }
        public abstract int Experience { get; }
        public abstract Asset CatchableAsset { get; }
    }
}
