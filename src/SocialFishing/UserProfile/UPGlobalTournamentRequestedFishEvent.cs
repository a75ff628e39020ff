/*
 * Wraps the server's reply to a fish request during a global tournament, and the result code
 * decides the reply's shape. With OK the reply must carry a unique fish number, a fish id, weight,
 * strength and casts left. The constructor then turns the id into a Catchable: a CrapInstance for
 * the reserved "crap" id, or a FishInstance of the resolved species. With the listed failure codes
 * fish data must be absent, and the constructor leaves every field but Code at its default.
 * Validation should run first, because the constructor reads the nullable values with .Value.
 */
using System;
using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

using SocialFishing.Catalog;
using Minigame;


namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentRequestedFishEvent : UPEvent {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentRequestedFishEvent));
        /// <summary>
        /// Reserved fish id for a non-fish catch; it bypasses the species catalog lookup in both
        /// the validator and the constructor.
        /// </summary>
        private const string CrapId = "crap";

        //////////////////////////////         Static API            //////////////////////////////

        public static bool AreEventParametersCorrect(JMEvent eventRaw) {
            GlobalTournamentCode code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            if ((code == GlobalTournamentCode.UNKNOWN)) {
                LOG.Info("code parsing error");
                return false;
            }
            // An OK reply must carry every value the constructor reads, because the constructor
            // dereferences them without checks.
            if (code == GlobalTournamentCode.OK) {
                if (eventRaw.@params.uniqueFishNumber == null || eventRaw.@params.uniqueFishNumber.Equals(string.Empty)) {
                    LOG.Error("uniqueFishNumber must be set");
                    return false;
                }
                if (eventRaw.@params.fishId == null) {
                    LOG.Error("fishId must be set when code is OK");
                    return false;
                }
                // "crap" is accepted as is; any other id must be a known species so that
                // FishInstance gets a non-null species.
                if (!eventRaw.@params.fishId.Equals(CrapId)) {
                    if (CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(eventRaw.@params.fishId) == null) {
                        LOG.Error("fishId must be set to correct value: " + eventRaw.@params.fishId);
                        return false;
                    }
                }
                if (!eventRaw.@params.weight.HasValue) {
                    LOG.Error("weight must be set when code is OK");
                    return false;
                }
                if (!eventRaw.@params.strength.HasValue) {
                    LOG.Error("strength must be set when code is OK");
                    return false;
                }
                // castsLeft is required for OK because the constructor reads castsLeft.Value.
                if (!eventRaw.@params.castsLeft.HasValue) {
                    LOG.Error("castsLeft must be set when code is OK or ACTIVE_SESSION_FOUND");
                    return false;
                }
            } else if (
                code == GlobalTournamentCode.TOURNAMENT_NOT_FOUND ||
                code == GlobalTournamentCode.TOURNAMENT_IS_OVER ||
                code == GlobalTournamentCode.SESSION_IS_OVER ||
                code == GlobalTournamentCode.BAIT_NOT_FOUND ||
                code == GlobalTournamentCode.FISH_FOOD_NOT_FOUND
            ) {
                // For these failure codes only fishId and weight must be absent; strength,
                // castsLeft and uniqueFishNumber are not examined.
                if (eventRaw.@params.fishId != null) {
                    LOG.Error("fishId must be NULL when code is not OK");
                    return false;
                }
                if (eventRaw.@params.weight.HasValue) {
                    LOG.Error("weight must be NULL when code is not OK");
                    return false;
                }
            } else {
                // Any other recognised code, such as ACTIVE_SESSION_FOUND, NO_ACTIVE_FISH,
                // WRONG_FISH_ID or INVALID_PARAMS, is rejected for this event.
                LOG.Error("Unexpected code: " + code);
                return false;
            }
            return true;
        }



        //////////////////////////////         Members API            //////////////////////////////

        public string UniqueFishNumber { get; private set; }
        
        /// <summary>
        /// Weight, Strength and FishId are private; they feed the FishInstance built below and
        /// ToString.
        /// </summary>
        private float Weight { get; set; }
        
        private float Strength { get; set; }

        private string FishId { get; set; }

        public int CastsLeft { get; private set; }

        /// <summary>
        /// Null unless Code is OK.
        /// </summary>
        public Catchable Catchable { get; private set; }
            
        public GlobalTournamentCode Code { get; private set; }

        public override string ToString() {
            return base.ToString() + "/" + FishId + "/" + Weight + "/" + Strength + "/" + Code + "/" + CastsLeft;
        }



        //////////////////////////////         Constructors API            //////////////////////////////

        public UPGlobalTournamentRequestedFishEvent(JMEvent eventRaw) : base(eventRaw) {
            Code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            // For any code other than OK nothing else is set, so UniqueFishNumber and Catchable
            // stay null and CastsLeft stays 0.
            if (Code == GlobalTournamentCode.OK) {
                UniqueFishNumber = eventRaw.@params.uniqueFishNumber;
                // Nullable .Value throws when the value is missing, and the validator rules that
                // out for OK replies.
                Weight = eventRaw.@params.weight.Value;
                Strength = eventRaw.@params.strength.Value;
                FishId = eventRaw.@params.fishId;
                // The same reserved-id test as in the validator picks between a CrapInstance and a
                // FishInstance.
                if (eventRaw.@params.fishId.Equals(CrapId)) {
                    Catchable = new CrapInstance();
                } else {
                    Catchable = new FishInstance(CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(eventRaw.@params.fishId), Weight, Strength, false);
                }
                CastsLeft = eventRaw.@params.castsLeft.Value;
            }
        }
    }
}
