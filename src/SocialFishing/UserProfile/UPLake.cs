/*
 * Lake state in the user profile. It wraps a JMLake, adds collections of fish populations and
 * working fish food keyed by catalog ids, and keeps the last fish stock time behind a cached
 * date-time. Loading a saved lake goes through the base constructor, which wraps existing
 * buildings and plants; creating a new lake from a catalog entry starts with an empty raw lake and
 * seeds its fish. Either way LakeRaw must be assigned before InitCollections and InitCachedTimes,
 * and the cache must exist before LastFishStock is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPLake : UPBaseMap
	{
    private UPCachedDateTime m_cachedLastFishStock;

		#region Constructors

		public UPLake (JMLake lakeRaw, BaseMap baseMap)
			: base (lakeRaw, baseMap)
		{
			LakeRaw = lakeRaw;
			InitCollections ();
			InitCachedTimes ();

			// A saved lake without this value gets MinValue set through the cache, which works
			// only because InitCachedTimes ran first.
			if (LakeRaw.last_fish_stock == null) {
				LastFishStock = DateTime.MinValue;
			}
		}

		public UPLake (Lake lake, DateTime currentTime)
		{
			LakeRaw = new JMLake (lake.XmlModel.id);
      // InitBaseMap stands in for the base constructor here. InitCollections must precede
      // CreateDefaultPopulation because seeding adds to FishPopulation.
      InitBaseMap (LakeRaw);
			InitCollections ();
			CreateDefaultPopulation (currentTime);
      InitCachedTimes();

			LastFishStock = DateTime.MinValue;
    }

    #endregion

    public void InitCachedTimes()
    {
      // The lambdas read and write LakeRaw at call time, so the cache reaches whichever raw lake
      // the instance currently holds.
      m_cachedLastFishStock = new UPCachedDateTime(() => LakeRaw.last_fish_stock,
                                                   (x) => { LakeRaw.last_fish_stock = x; },
                                                   "m_profileRaw.last_fish_stock",
                                                   new DateTime?(DateTime.MinValue));
    }

		#region Private Methods

		void InitCollections ()
		{
			FishPopulation = new UPIdentifiedCollection<UPFishPopulation, JMFishPopulation, string> (
				objects: new List<UPFishPopulation> (LakeRaw.fish_population.ConvertAll<UPFishPopulation> (
					x => new UPFishPopulation (x))),
				rawObjects: LakeRaw.fish_population,
				objectConverter: x => x.FishPopulationRaw,
				identifierGetter: x => x.Species.XmlModel.id);

			WorkingFishFood = new UPIdentifiedCollection<UPWorkingFishFood, JMWorkingFishFood, string> (
				objects: new List<UPWorkingFishFood> (LakeRaw.working_fish_food.ConvertAll<UPWorkingFishFood> (
					x => new UPWorkingFishFood (x))),
				rawObjects: LakeRaw.working_fish_food,
				objectConverter: x => x.WorkingFishFoodRaw,
				identifierGetter: x => x.FishFood.XmlModel.id);
		}

		/// <summary>
		/// Skips restricted species and those whose start amount is none, and adds a population for
		/// each remaining catalog entry. Small ones go straight into Breeding with their growth
		/// time set to now. For three entries that are restricted, none and small, only the third
		/// is added, already breeding.
		/// </summary>
		void CreateDefaultPopulation (DateTime currentTime)
		{
			foreach (var fishSpieciesEntry in LakeDescription.FishSpecies) {
				if (fishSpieciesEntry.XmlModel.Restricted || fishSpieciesEntry.StartAmount.Equals (FishSpeciesAmount.none)) {
					continue;
				}

				UPFishPopulation fishPopulation = new UPFishPopulation (fishSpieciesEntry.FishSpecies, currentTime, fishSpieciesEntry.StartAmount);

				FishPopulation.AddObject (fishPopulation);

				if (fishSpieciesEntry.StartAmount == FishSpeciesAmount.small) {
					fishPopulation.GrowthTime = currentTime;
					fishPopulation.State = UPFishPopulation.FP_STATE.Breeding;
				}
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the raw lake saved in the user profile.
		/// </summary>
		/// <value>The raw lake.</value>
		public JMLake LakeRaw { get; private set; }

		/// <summary>
		/// Gets the identified collection of fish population in the lake.
		/// </summary>
		/// <value>The fish population.</value>
		public UPIdentifiedCollection<UPFishPopulation, JMFishPopulation, string> FishPopulation {
			get; private set;
		}

		/// <summary>
		/// Gets the identified collection of fish food added into the water
		/// </summary>
		/// <value>The feed fish food.</value>
		public UPIdentifiedCollection<UPWorkingFishFood, JMWorkingFishFood, string> WorkingFishFood {
			get; private set;
		}

    public DateTime LastFishStock {
      get { return m_cachedLastFishStock.Value; }
      set { m_cachedLastFishStock.Value = value; }
    }

		/// <summary>
		/// Description from global catalog.
		/// </summary>
		/// <value>The lake description.</value>
		public Lake LakeDescription {
			get {
				// Looked up in the catalog by id on every read, not stored.
				return CatalogManager.Shared.PlayerSiteManager.GetLake (LakeRaw.id);
			}
		}

		#endregion

    #region UPBaseMap implementation

    public override BaseMap GetBaseMap()
    {
      return LakeDescription;
    }

    #endregion
  }
}
