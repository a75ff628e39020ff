/*
 * Wraps a JMFishPopulation, which keeps species id, growth time, amount and state as strings. The
 * species is resolved from the catalog once and cached in m_fishSpecies. Growth time goes through
 * StringConverter, and amount and state through Enum.Parse and ToString, converted on every
 * access.
 */
using System;
using SocialFishing.Catalog;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    public class UPFishPopulation
    {
        private FishSpecies m_fishSpecies;

        public enum FP_STATE
        {
            Idle,
            Breeding,
            Removing
        }

        public UPFishPopulation(FishSpecies fishSpecies, DateTime growthTime, FishSpeciesAmount amount)
        {
            FishPopulationRaw = new JMFishPopulation {species = fishSpecies.XmlModel.id};
            m_fishSpecies = fishSpecies;
            GrowthTime = growthTime;
            Amount = amount;
            // A newly created population starts Idle.
            State = FP_STATE.Idle;
        }

        /// <summary>
        /// Only the species is resolved here. Amount, State and GrowthTime parse the raw strings on
        /// each read, so a missing or unknown amount or state string makes those getters throw.
        /// </summary>
        public UPFishPopulation(JMFishPopulation fishPopulationRaw)
        {
            FishPopulationRaw = fishPopulationRaw;
            SetSpecies(FishPopulationRaw.species);
        }

        public JMFishPopulation FishPopulationRaw { get; private set; }

        public FishSpecies Species
        {
            get { return m_fishSpecies; }
            set { SetSpecies(value); }
        }

        public DateTime GrowthTime
        {
            get { return StringConverter.GetInstance().String2DateTime(FishPopulationRaw.growth_time); }
            set { FishPopulationRaw.growth_time = StringConverter.GetInstance().DateTime2String(value); }
        }

        public FishSpeciesAmount Amount
        {
            // Stored as the enum member's name. Setting Amount writes value.ToString(), and
            // Enum.Parse turns that name back into the same value.
            get { return (FishSpeciesAmount) Enum.Parse(typeof(FishSpeciesAmount), FishPopulationRaw.amount); }
            set { FishPopulationRaw.amount = value.ToString(); }
        }

        public FP_STATE State
        {
            // Example: State = Breeding stores "Breeding", and the getter parses it back to
            // FP_STATE.Breeding.
            get { return (FP_STATE) Enum.Parse(typeof(FP_STATE), FishPopulationRaw.state); }
            set { FishPopulationRaw.state = value.ToString(); }
        }

        private void SetSpecies(string speciesId)
        {
            m_fishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(speciesId);
            FishPopulationRaw.species = speciesId;
        }

        private void SetSpecies(FishSpecies species)
        {
            m_fishSpecies = species;
            FishPopulationRaw.species = species.XmlModel.id;
        }

        /// <summary>
        /// Calls every getter, so it throws in the same cases they do.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[UPFishPopulation: FishPopulationRaw={0}, Species={1}, GrowthTime={2}, Amount={3}, State={4}]",
                FishPopulationRaw, Species, GrowthTime, Amount, State);
        }
    }
}
