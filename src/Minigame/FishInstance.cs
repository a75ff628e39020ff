/*
 * Carries a fish catch result: species, weight, strength and the hard-roe flag. It derives
 * experience, release bonus, sell price and the trophy flag from these values and the species'
 * catalog data.
 */
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;
using log4net;

using UnityEngine;
using SocialFishing.Common;

namespace Minigame
{
    /// <summary>
    /// Wrapper for a previously computed catch. Used to deliver the results of a catch calculation.
    /// </summary>
    public class FishInstance:Catchable
    {
        FishSpecies m_specie;
        float m_strenght;
        float m_weight;
        bool m_hasHardRoe;

        public FishInstance(FishSpecies specie, float weight, float strenght, bool hasHardRoe)
        {
            m_specie=specie;
            m_weight=weight;
            m_strenght=strenght;
            m_hasHardRoe=hasHardRoe;
        }

        public override Asset CatchableAsset { get { return m_specie.XmlModel.Image; } }

        public override float Weight { get {return m_weight;} }

        public override float Strenght { get {return m_strenght;} }

        public override float Aggressiveness { get { return m_specie.XmlModel.Aggressiveness; } }

        public FishSpecies SpecieOfFish { get {return m_specie;} }

        public bool HasHardRoe { get { return m_hasHardRoe; } }

        /// <summary>
        /// Experience scales species experience by how heavy this fish is against the species mean,
        /// rounded up. For example, experience 10, weight 5 and mean 4 give ceil(12.5) = 13.
        /// </summary>
        public override int Experience { get { return (int)Mathf.Ceil(m_specie.XmlModel.Experience * m_weight/MeanWeight); } }

        /// <summary>
        /// The bonus is taken from the already rounded Experience and is rounded up again.
        /// </summary>
        public int ExpBonus { get { return (int)Mathf.Ceil(Experience * CatchableGenerationConstants.FishExpBonusOnRelease); } }

        /// <summary>
        /// Price the fish can be sold for
        /// </summary>
        public int Price { get { return m_specie.IsUnique ? Mathf.RoundToInt(m_specie.XmlModel.SellingPrice) : Mathf.FloorToInt(MiscLogicHelper.GetFishSellPrice(m_specie, m_weight, m_hasHardRoe)); } }

        /// <summary>
        /// True exactly when the species is unique, the same case in which Price uses the fixed
        /// catalog selling price instead of a weight-based price.
        /// </summary>
        public bool IsShinerPrice { get { return m_specie.IsUnique ? true : false; } }

        /// <summary>
        /// Trophy threshold = TrothyFishMult × Scale × Shape of the species weight distribution.
        /// The comparison is strict: with mult 1.5, scale 2 and shape 3 the threshold is 9, and a 9
        /// lb fish is not a trophy.
        /// </summary>
        public bool IsTrothy { get { return m_weight > CatchableGenerationConstants.TrothyFishMult * m_specie.XmlModel.WeightDistribution.Scale * m_specie.XmlModel.WeightDistribution.Shape; } }

        public bool IsUnique { get { return m_specie.XmlModel.IsUnique; } }

        public bool IsMonster { get { return m_specie.XmlModel.IsMonster; } }


        /// <summary>
        /// Mean weight of the fish species
        /// </summary>
        float MeanWeight 
        { 
            get 
            { 
                return MiscLogicHelper.GetSpecieMeanWeight(m_specie);
            } 
        }
    }
}
