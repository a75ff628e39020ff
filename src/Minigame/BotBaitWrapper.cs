/*
 * Supplies the minigame with a bot's gear instead of a profile's inventory. BotInventoryWrapper
 * holds a rod built from the given length and a BotBaitWrapper whose species probability weight
 * multipliers are the dictionary it was given. It reports no reel-and-line and no fish finder.
 */
using System.Collections.Generic;

using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace Minigame
{
    public class BotBaitWrapper : BaitWrapper
    {
        System.Collections.Generic.Dictionary<FishSpecies, float> m_weights;

        public BotBaitWrapper(System.Collections.Generic.Dictionary<FishSpecies, float> weights)
            : base()
        {
            // The dictionary is stored by reference, so later changes made by the caller show up
            // in FishSpeciesProbabilityWeightsMult.
            m_weights = weights;
        }

        public override System.Collections.Generic.Dictionary<FishSpecies, float> FishSpeciesProbabilityWeightsMult
        {
            get
            {
                return m_weights;
            }
        }
    }
	
	public class BotInventoryWrapper : InventoryWrapper
	{
		// Fields
        private UPRod _rod;
        private BaitWrapper _bait;
		
		public BotInventoryWrapper(Dictionary<FishSpecies, float> weights, float rodLength) : base (null)
		{
            // A length of exactly 0 leaves _rod null, so Rod returns null for such a bot.
            if (rodLength != 0)
            {
                _rod = new UPRodBot(rodLength);
            }
            _bait = new BotBaitWrapper(weights);
		}
		
        public override UPRod Rod
		{
			get { return _rod; }
		}

        public override UPReelAndLine ReelAndLine
		{
            get { return null; }
		}

        public override BaitWrapper Bait
		{
			get { return _bait; }
		}

        public override UPFishFinder FishFinder
		{
            get { return null; }
        }
	}
}
