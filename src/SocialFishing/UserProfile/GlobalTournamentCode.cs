namespace SocialFishing.UserProfile {
    /// <summary>
    /// Result codes of the global tournament events, as UPGlobalTournamentCodeParser reads them.
    /// </summary>
    public enum GlobalTournamentCode {
        UNKNOWN,
        OK,
        TOURNAMENT_NOT_FOUND,
        TOURNAMENT_IS_OVER,
        ACTIVE_SESSION_FOUND,
        SESSION_IS_OVER,
        BAIT_NOT_FOUND,
        FISH_FOOD_NOT_FOUND,
        NO_ACTIVE_FISH,
        INVALID_PARAMS,
        WRONG_FISH_ID
    }
}
