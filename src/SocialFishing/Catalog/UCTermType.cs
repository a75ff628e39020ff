namespace SocialFishing.Catalog
{
    /// <summary>
    /// Kind of an unlock condition term; the GUI orders terms by this value.
    /// </summary>
    public enum UCTermType
    {
        UCTT_LEVEL,
        UCTT_NEIGHBOURSNUMBER,
        UCTT_SPONSORS,
        UCTT_ITEMS,
        UCTT_QUEST,
        UCTT_BUYFORMONEY
    }
}
