namespace SocialFishing.Catalog
{
    /// <summary>
    /// Kind of quest condition a condition class implements (see QuestClassAttribute).
    /// </summary>
    public enum QuestType
    {
        HasInInventory,
        HasResource,
        HasSponsor,
        HaveNewNeighbour,
        HelpFriendInBuildings,
        HurryByAskingHelp,
        JoinTournament,
        NoBuilding,
        NoInInventory,
        RecordAttempt,
        RemoveFishFromLake,
        RiseReputation,
        SellInventory
    }
}
