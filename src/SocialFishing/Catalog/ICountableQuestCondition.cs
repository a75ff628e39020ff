namespace SocialFishing.Catalog
{
    /// <summary>
    /// A quest goal reached by counting up to GetCount().
    /// </summary>
    public interface ICountableQuestCondition : IQuestCondition
    {
        int GetCount();
    }
}
