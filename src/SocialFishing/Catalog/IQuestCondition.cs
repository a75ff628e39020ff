namespace SocialFishing.Catalog
{
    /// <summary>
    /// Catalog description of one quest goal.
    /// </summary>
    public interface IQuestCondition
    {
        string Id { get; }
        string Description { get; }
        /// <summary>
        /// Price in money to skip the goal; null when it cannot be skipped.
        /// </summary>
        int? CompleteForMoney { get; }
    }
}
