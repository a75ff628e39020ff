/*
 * Player statistics in the user profile, with each class wrapping one raw JSON record and reading
 * or writing its fields directly, so every change lands in the profile data. UPStats builds keyed
 * collections from the raw lists of species, fishing locations, lakes and tournaments, wraps the
 * friends' lakes record, and adds a record for each catalog tournament that has none yet.
 * UPStatsGeneral holds a back-reference to UPStats and computes totals, the overall maximum weight
 * and the favourite species and location from those collections on every read. Its other counters
 * are stored values.
 */
using System;
using System.Linq;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
  /// <summary>
  /// Catch record for one fish species, keyed in UPStats by the species id stored in the raw
  /// record.
  /// </summary>
  public class UPStatsFishSpecies
  {
    private FishSpecies m_fishSpecies;

    /// <summary>
    /// A new record starts with the given weight as its maximum and a total of zero.
    /// </summary>
    public UPStatsFishSpecies(FishSpecies fishSpicies, float weight)
    {
      StatsFishSpeciesRaw = new JMStatsFishSpecies
      {
        species = fishSpicies.XmlModel.id, max_weight = weight
      };

      m_fishSpecies = fishSpicies;
      Total = 0;
    }

    public UPStatsFishSpecies(JMStatsFishSpecies statsFishSpeciesRaw)
    {
      StatsFishSpeciesRaw = statsFishSpeciesRaw;
      // The species is resolved from the catalog once here, whereas the location and lake records
      // below look theirs up on every read.
      m_fishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(StatsFishSpeciesRaw.species);
    }

    public JMStatsFishSpecies StatsFishSpeciesRaw { get; private set; }

    public FishSpecies Species
    {
      get { return m_fishSpecies; }
    }

    public float MaxWeight
    {
      get { return StatsFishSpeciesRaw.max_weight; }
      set { StatsFishSpeciesRaw.max_weight = value; }
    }

    public int Total
    {
      get { return StatsFishSpeciesRaw.total; }
      set { StatsFishSpeciesRaw.total = value; }
    }
  }

  /// <summary>
  /// Stats for one fishing location; the raw record holds the location id.
  /// </summary>
  public class UPStatsFishingLocation : UPStatsFishingPlace
  {
    public UPStatsFishingLocation(JMStatsFishingPlace fishingPlaceRaw)
      : base(fishingPlaceRaw)
    {
    }

    /// <summary>
    /// The base constructor creates an empty raw record, so only its id needs filling in.
    /// </summary>
    public UPStatsFishingLocation(FishingLocation location) : base()
    {
      FishingPlaceRaw.id = location.XmlModel.id;
    }

    public FishingLocation FishingLocation
    {
      get
      {
        return CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(FishingPlaceRaw.id);
      }
    }
  }

  /// <summary>
  /// Shared base for location and lake records: played time, maximum weight and catch total, all
  /// stored in the raw record.
  /// </summary>
  public class UPStatsFishingPlace
  {
    public UPStatsFishingPlace(JMStatsFishingPlace fishingPlaceRaw)
    {
      FishingPlaceRaw = fishingPlaceRaw;
    }

    public UPStatsFishingPlace()
    {
      FishingPlaceRaw = new JMStatsFishingPlace();
    }

    public JMStatsFishingPlace FishingPlaceRaw { get; private set; }

    public long PlayedTime
    {
      get { return FishingPlaceRaw.played_time; }
      set { FishingPlaceRaw.played_time = value; }
    }

    public float MaxWeight
    {
      get { return FishingPlaceRaw.max_weight; }
      set { FishingPlaceRaw.max_weight = value; }
    }

    public int Total
    {
      get { return FishingPlaceRaw.total; }
      set { FishingPlaceRaw.total = value; }
    }
  }

  /// <summary>
  /// A single record with the same counters, which UPStats uses for friends' lakes as one aggregate
  /// rather than per lake.
  /// </summary>
  public class UPStatsFishingPlaces
  {
    public UPStatsFishingPlaces(JMStatsFishingPlaces fishingPlaceRaw)
    {
      FishingPlaceRaw = fishingPlaceRaw;
    }

    public UPStatsFishingPlaces()
    {
      FishingPlaceRaw = new JMStatsFishingPlaces();
    }

    public JMStatsFishingPlaces FishingPlaceRaw { get; private set; }

    public long PlayedTime
    {
      get { return FishingPlaceRaw.played_time; }
      set { FishingPlaceRaw.played_time = value; }
    }

    public float MaxWeight
    {
      get { return FishingPlaceRaw.max_weight; }
      set { FishingPlaceRaw.max_weight = value; }
    }

    public int Total
    {
      get { return FishingPlaceRaw.total; }
      set { FishingPlaceRaw.total = value; }
    }
  }

  public class UPStatsLake : UPStatsFishingPlace
  {
    public UPStatsLake(JMStatsFishingPlace fishingPlaceRaw)
      : base(fishingPlaceRaw)
    {
    }

    /// <summary>
    /// As with locations, the lake id is written into the empty raw record that the base
    /// constructor made.
    /// </summary>
    public UPStatsLake(Lake lake) : base()
    {
      FishingPlaceRaw.id = lake.XmlModel.id;
    }

    public Lake Lake
    {
      get
      {
        return CatalogManager.Shared.PlayerSiteManager.GetLake(FishingPlaceRaw.id);
      }
    }
  }

  public class UPStatsGeneral
  {
    /// <summary>
    /// The back-reference to UPStats lets the derived values below read the collections, which may
    /// still be under construction when this runs.
    /// </summary>
    public UPStatsGeneral(JMStatsGeneral statsGeneralRaw, UPStats stats)
    {
      StatsGeneralRaw = statsGeneralRaw;
      Stats = stats;
    }

    public UPStatsGeneral(UPStats stats)
    {
      StatsGeneralRaw = new JMStatsGeneral();
      Stats = stats;
    }

    private JMStatsGeneral StatsGeneralRaw { get; set; }

    private UPStats Stats { get; set; }

    /// <summary>
    /// Derived on each read: the sum of Total over every fishing location and every lake, plus the
    /// friends' lakes total; species totals are not counted. Locations with 3 and 5 fish, one lake
    /// with 2 and friends' lakes with 4 give 14.
    /// </summary>
    public int TotalFishes
    {
      get
      {
        var totalFishes = Stats.FishingLocations.Objects.Aggregate(0, (current, item) => current + item.Total);

        totalFishes += Stats.Lakes.Objects.Aggregate(0, (current, item) => current + item.Total);
        totalFishes += Stats.FriendsLakes.Total;
        return totalFishes;
      }
    }

    public float TotalWeight
    {
      get { return StatsGeneralRaw.total_weight; }
      set { StatsGeneralRaw.total_weight = value; }
    }

    public int TotalHardRoeFishes
    {
      get { return StatsGeneralRaw.total_hard_roe_fishes; }
      set { StatsGeneralRaw.total_hard_roe_fishes = value; }
    }

    public int TrophyFishes
    {
      get { return StatsGeneralRaw.trophy_fishes; }
      set { StatsGeneralRaw.trophy_fishes = value; }
    }

    public int MonsterFishes
    {
      get { return StatsGeneralRaw.monster_fishes; }
      set { StatsGeneralRaw.monster_fishes = value; }
    }

    /// <summary>
    /// Starts from the friends' lakes maximum and raises it to any larger location or lake maximum.
    /// With 1.5 for friends, locations at 2.0 and 0.8 and a lake at 3.1, the result is 3.1.
    /// </summary>
    public float MaximumWeight
    {
      get
      {
        float max = Stats.FriendsLakes.MaxWeight;
        Array.ForEach(Stats.FishingLocations.Objects, item => { max = max < item.MaxWeight ? item.MaxWeight : max; });
        Array.ForEach(Stats.Lakes.Objects, item => { max = max < item.MaxWeight ? item.MaxWeight : max; });
        return max;
      }
    }

    /// <summary>
    /// A null or empty stored id reads as null without a catalog lookup, and setting null stores an
    /// empty string, so the two round-trip.
    /// </summary>
    public Baits FavrBaitses
    {
      get
      {
        return StatsGeneralRaw.favr_baits == null || StatsGeneralRaw.favr_baits.Equals(String.Empty) ? null : CatalogManager.Shared.InventoryManager.GetBaits(StatsGeneralRaw.favr_baits);
      }
      set { StatsGeneralRaw.favr_baits = value == null ? String.Empty : value.XmlModel.id; }
    }

    public Lure FavrLure
    {
      get
      {
        return StatsGeneralRaw.favr_lure == null || StatsGeneralRaw.favr_lure.Equals(String.Empty) ? null : CatalogManager.Shared.InventoryManager.GetLure(StatsGeneralRaw.favr_lure);
      }
      set { StatsGeneralRaw.favr_lure = value == null ? String.Empty : value.XmlModel.id; }
    }

    /// <summary>
    /// Picks the species with the highest Total using a strict comparison, so ties keep the first
    /// in collection order and a species with zero catches is never chosen. Totals 4, 7, 7 pick the
    /// second, and no positive total gives null.
    /// </summary>
    public FishSpecies FavrSpecies
    {
      get
      {
        FishSpecies fav = null;
        var favTotal = 0;
        Array.ForEach(Stats.FishSpecies.Objects, item =>
        {
          if (favTotal < item.Total)
          {
            favTotal = item.Total;
            fav = item.Species;
          }
        });

        return fav;
      }
    }

    /// <summary>
    /// Same rule on PlayedTime: the location played longest wins, earlier entries win ties, and
    /// null comes back if no location has positive played time.
    /// </summary>
    public FishingLocation FavrLocation
    {
      get
      {
        FishingLocation fav = null;
        long favTotal = 0;
        Array.ForEach(Stats.FishingLocations.Objects, item =>
        {
          if (favTotal < item.PlayedTime)
          {
            favTotal = item.PlayedTime;
            fav = item.FishingLocation;
          }
        });

        return fav;
      }
    }

    public int ChumsUsed
    {
      get { return StatsGeneralRaw.chums_used; }
      set { StatsGeneralRaw.chums_used = value; }
    }

    public int Loots
    {
      get { return StatsGeneralRaw.loots; }
      set { StatsGeneralRaw.loots = value; }
    }

    public int CompletedLoots
    {
      get { return StatsGeneralRaw.completed_loots; }
      set { StatsGeneralRaw.completed_loots = value; }
    }
  }

  public class UPStatsTournament
  {
    private UPCachedDateTime m_cachedLastTime;

    /// <summary>
    /// Both public constructors chain to the protected one so the cache exists first. Its lambdas
    /// read StatsTournamentRaw only when called, so assigning the raw record afterwards is enough.
    /// </summary>
    public UPStatsTournament(Tournament tournamentDescription) : this()
    {
      StatsTournamentRaw = new JMStatsTournament(tournamentDescription.XmlModel.id);
      // The description is fetched from the catalog by the id just stored, not taken from the
      // argument.
      TournamentDescription = CatalogManager.Shared.TournamentsManager.GetTournament(StatsTournamentRaw.id);
    }

    public UPStatsTournament(JMStatsTournament statsTournamentRaw) : this()
    {
      StatsTournamentRaw = statsTournamentRaw;
      TournamentDescription = CatalogManager.Shared.TournamentsManager.GetTournament(StatsTournamentRaw.id);
    }

    protected UPStatsTournament()
    {
      m_cachedLastTime = new UPCachedDateTime(() => StatsTournamentRaw.last_time,
                                              (x) => { StatsTournamentRaw.last_time = x; }, 
                                              "StatsTournamentRaw.last_time",
                                              new DateTime?(DateTime.MinValue));
    }

    public JMStatsTournament StatsTournamentRaw { get; private set; }

    public Tournament TournamentDescription { get; private set; }

    public DateTime LastTime
    {
      get { return m_cachedLastTime.Value; }
      set { m_cachedLastTime.Value = value; }
    }

    public int BestPlace
    {
      get { return StatsTournamentRaw.best_place; }
      set { StatsTournamentRaw.best_place = value; }
    }
  }


	public class UPStats
    {
        private JMStats StatsRaw {get; set;}

        public UPStatsGeneral General {get; private set;}
        public UPIdentifiedCollection<UPStatsFishSpecies, JMStatsFishSpecies, string> FishSpecies {get; private set;}
        public UPIdentifiedCollection<UPStatsFishingLocation, JMStatsFishingPlace, string> FishingLocations {get; private set;}
        public UPIdentifiedCollection<UPStatsLake, JMStatsFishingPlace, string> Lakes {get; private set;}
        public UPIdentifiedCollection<UPStatsTournament, JMStatsTournament, string> Tournaments {get; private set;}
        public UPStatsFishingPlaces FriendsLakes {get; private set;}

		public UPStats(JMStats statsRaw)
        {
            StatsRaw = statsRaw;

            // General gets this instance before the collections exist; that works because it only
            // reads them inside its property getters.
            General = new UPStatsGeneral(statsRaw.general,this);

            // Species records are keyed by species id; locations, lakes and tournaments below are
            // keyed by their raw id the same way.
            FishSpecies = new UPIdentifiedCollection<UPStatsFishSpecies, JMStatsFishSpecies, string>
            (
                new System.Collections.Generic.List<UPStatsFishSpecies>(
                    StatsRaw.species.ConvertAll<UPStatsFishSpecies> (x => new UPStatsFishSpecies (x))),
                    StatsRaw.species,
                    x => x.StatsFishSpeciesRaw,
                    x => x.StatsFishSpeciesRaw.species
            );                                 
            
            FishingLocations = new UPIdentifiedCollection<UPStatsFishingLocation, JMStatsFishingPlace, string>(
                 new System.Collections.Generic.List<UPStatsFishingLocation>
                (
                    StatsRaw.locations.ConvertAll<UPStatsFishingLocation> (x => new UPStatsFishingLocation(x))
                ),
                StatsRaw.locations,
                x => x.FishingPlaceRaw,
                x => x.FishingPlaceRaw.id
            );


            Lakes = new UPIdentifiedCollection<UPStatsLake, JMStatsFishingPlace, string>
            (
                new System.Collections.Generic.List<UPStatsLake> 
                (
                    StatsRaw.lakes.ConvertAll<UPStatsLake> (x => new UPStatsLake (x))
                ),
                StatsRaw.lakes,
                x => x.FishingPlaceRaw,
                x => x.FishingPlaceRaw.id
            );

            Tournaments = new UPIdentifiedCollection<UPStatsTournament, JMStatsTournament, string> 
            (
                 new System.Collections.Generic.List<UPStatsTournament>
                (
                    StatsRaw.tournaments.ConvertAll<UPStatsTournament>(
                        x => new UPStatsTournament (x))),
                 StatsRaw.tournaments,
                 x => x.StatsTournamentRaw,
                 x => x.StatsTournamentRaw.id
            );

            // Every catalog tournament without a record gets a new one, so a profile whose raw
            // list lacks a tournament still gets a record for it with default stats.
            foreach (Tournament tournament in CatalogManager.Shared.TournamentsManager.GetAllTournaments().Where(
                                                    tournament => (Tournaments.IsObjectExists(tournament.XmlModel.id) == false)))
            {

                 Tournaments.AddObject(new UPStatsTournament(tournament));
            }


            // Friends' lakes are one aggregate record wrapped directly, not a keyed collection.
            FriendsLakes = new UPStatsFishingPlaces(statsRaw.friends_lakes);
        }


    }
}
