/*
 * Checks a raw JSON-model tournament record and turns it into a domain object whose catalog ids
 * are replaced by catalog entries and whose date strings become DateTime values. The static
 * AreEventParametersCorrect is meant to run before the constructor. The constructor calls
 * ConvertAll on the sexes, ageGroups, countries, fishes and tourPrize lists and parses both dates
 * without checks of its own, so it depends on the validator having confirmed them. Prizes and
 * sessions are checked and built by their own classes' matching validator and constructor. The
 * "fish.any" win condition is stored as a null WinConditionFish.
 */
using System;
using System.Collections.Generic;

using log4net;

using IxleNor.Common;

using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile {
    public class UPGlobalTournament {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournament));

        //////////////////////////////         Static API            //////////////////////////////

        public static bool AreEventParametersCorrect(JMGlobalTournament raw) {
            // Checks run in a fixed order and stop at the first failure, logging one error and
            // returning false. Each list is tested for null before a later step iterates over it.
            if (raw.tournamentId == null || raw.tournamentId.Equals(string.Empty)) {
                LOG.Error("tournamentId must be set");
                return false;
            }
            if (raw.sexes == null) {
                LOG.Error("sexes must be set");
                return false;
            }
            if (raw.ageGroups == null) {
                LOG.Error("ageGroups must be set");
                return false;
            }
            if (raw.countries == null) {
                LOG.Error("countries must be set");
                return false;
            }
            if (raw.fishes == null) {
                LOG.Error("fishes must be set");
                return false;
            }
            // Every fish id in the list must resolve in the species catalog. An empty list passes,
            // because the loop has nothing to check.
            foreach (string fishType in raw.fishes) {
                if (CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(fishType) == null) {
                    LOG.Error("FishSpecies id is not found: " + fishType);
                    return false;
                }
            }
            // "fish.any" is a wildcard that skips the catalog lookup; any other value must be a
            // known species id.
            if (!raw.winConditionFish.Equals("fish.any")) {
                if (CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(raw.winConditionFish) == null) {
                    LOG.Error("FishSpecies (winConditionFish) id is not found: " + raw.winConditionFish);
                    return false;
                }
            }
            // The location id must resolve to a catalog location, since the constructor stores the
            // result of this same lookup.
            if (CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(raw.locationId) == null) {
                LOG.Error("FishingLocation id is not found: " + raw.locationId);
                return false;
            }
            if (raw.tourPrize == null) {
                LOG.Error("sexes must be set");
                return false;
            }
            // Both dates must be non-empty and accepted by StringConverter, the same converter
            // whose String2DateTime the constructor later uses to parse them.
            if (raw.startDate == null || raw.startDate.Equals(string.Empty) || !StringConverter.GetInstance().IsValidDateString(raw.startDate)) {
                LOG.Error("startDate is invalid");
                return false;
            }
            if (raw.endDate == null || raw.endDate.Equals(string.Empty) || !StringConverter.GetInstance().IsValidDateString(raw.endDate)) {
                LOG.Error("endDate is invalid");
                return false;
            }
            // Each prize is delegated to UPGlobalTournamentPrize's validator; tourPrize is known
            // to be non-null here from the earlier check.
            foreach (JMGlobalTournamentPrize prize in raw.tourPrize) {
                if (!UPGlobalTournamentPrize.AreEventParametersCorrect(prize)) {
                    return false;
                }
            }
            // Session lists are optional: null passes here and the constructor substitutes an
            // empty list, but when a list is present every entry must validate.
            if (raw.topSessions != null) {
                foreach (JMGlobalTournamentSession topSession in raw.topSessions) {
                    if (!UPGlobalTournamentSession.AreEventParametersCorrect(topSession)) {
                        return false;
                    }
                }
            }
            if (raw.activeSessions != null) {
                foreach (JMGlobalTournamentSession activeSession in raw.activeSessions) {
                    if (!UPGlobalTournamentSession.AreEventParametersCorrect(activeSession)) {
                        return false;
                    }
                }
            }
            return true;
        }


        //////////////////////////////         Members API            //////////////////////////////

        public string TournamentId { get; private set; }

        public int MinLevel { get; private set; }

        public int MaxLevel { get; private set; }

        public List<SexValue> Sexes { get; private set; }

        public List<AgeValue> AgeGroups { get; private set; }

        public List<CountryValue> Countries { get; private set; }

        public List<FishSpecies> Fishes { get; private set; }

        public int CastsCount { get; private set; }        

        /// <summary>
        /// Null means any species meets the win condition (raw value "fish.any"); otherwise this is
        /// the resolved catalog species.
        /// </summary>
        public FishSpecies WinConditionFish { get; private set; }

        public int WinConditionFishesAmount { get; private set; }

        public int  CoinsEntryFee { get; private set; }

        public int ShinersEntryFee { get; private set; }

        public List<UPGlobalTournamentPrize> TourPrize { get; private set; }

        public string TourName { get; private set; }

        public string TourDescription { get; private set; }
        
        public FishingLocation Location { get; private set; }

        public string ImageURL { get; private set; }

        public string MoreInfoURL { get; private set; }
        
        public DateTime StartDate { get; private set; }
        
        public DateTime EndDate { get; private set; }

        public string AdminEmail { get; private set; }

        public bool Finished { get; private set; }

        /// <summary>
        /// TopSessions and ActiveSessions are never null after construction; an absent raw list
        /// becomes an empty list.
        /// </summary>
        public List<UPGlobalTournamentSession> TopSessions { get; private set; }

        public List<UPGlobalTournamentSession> ActiveSessions { get; private set; }


        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            // The class has no declared base, so base.ToString() is object's, which gives the full
            // type name.
            return base.ToString() + "/" + TournamentId + "/" + TourName;
        }



        //////////////////////////////         Construction API            //////////////////////////////

        public UPGlobalTournament(JMGlobalTournament tournamentRaw) {
            // No checks run here: calling ConvertAll on a null list throws, and catalog lookup
            // results are stored as returned, so callers validate the raw record first.
            TournamentId = tournamentRaw.tournamentId;
            MinLevel = tournamentRaw.minLevel;
            MaxLevel = tournamentRaw.maxLevel;
            // Each id list becomes a list of catalog objects with the same length and order as the
            // raw ids.
            Sexes = tournamentRaw.sexes.ConvertAll<SexValue>(sexId => CatalogManager.Shared.SexesManager.GetSex(sexId));
            AgeGroups = tournamentRaw.ageGroups.ConvertAll<AgeValue>(ageId => CatalogManager.Shared.AgesManager.GetAge(ageId));
            Countries = tournamentRaw.countries.ConvertAll<CountryValue>(countryId => CatalogManager.Shared.CountriesManager.GetCountry(countryId));
            Fishes = tournamentRaw.fishes.ConvertAll<FishSpecies>(fishSpeciesId => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(fishSpeciesId));
            CastsCount = tournamentRaw.castsCount;
            // Mirrors the validator's wildcard rule so that the two stay consistent for
            // "fish.any".
            if (tournamentRaw.winConditionFish.Equals("fish.any")) {
                WinConditionFish = null;
            } else {
                WinConditionFish = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(tournamentRaw.winConditionFish);
            }
            WinConditionFishesAmount = tournamentRaw.winConditionFishesAmount;
            CoinsEntryFee = tournamentRaw.coinsEntryFee;
            ShinersEntryFee = tournamentRaw.shinersEntryFee;
            TourPrize = tournamentRaw.tourPrize.ConvertAll<UPGlobalTournamentPrize>(prize => new UPGlobalTournamentPrize(prize));
            TourName = tournamentRaw.tourName;
            TourDescription = tournamentRaw.tourDescription;
            Location = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(tournamentRaw.locationId);
            ImageURL = tournamentRaw.imageURL;
            MoreInfoURL = tournamentRaw.moreInfoURL;
            // Parsed with the same StringConverter that the validator used to accept these
            // strings.
            StartDate = StringConverter.GetInstance().String2DateTime(tournamentRaw.startDate);
            EndDate = StringConverter.GetInstance().String2DateTime(tournamentRaw.endDate);
            AdminEmail = tournamentRaw.adminEmail;
            Finished = tournamentRaw.finished;
            // A null raw session list becomes an empty list here, which keeps both session
            // properties non-null.
            if (tournamentRaw.topSessions == null) {
                TopSessions = new List<UPGlobalTournamentSession>();
            }
            else {
                TopSessions = tournamentRaw.topSessions.ConvertAll<UPGlobalTournamentSession>(topSession => new UPGlobalTournamentSession(topSession));
            }
            if (tournamentRaw.activeSessions == null) {
                ActiveSessions = new List<UPGlobalTournamentSession>();
            } else {
                ActiveSessions = tournamentRaw.activeSessions.ConvertAll<UPGlobalTournamentSession>(activeSession => new UPGlobalTournamentSession(activeSession));
            }
        }
    }
}
