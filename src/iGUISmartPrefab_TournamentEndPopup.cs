public class iGUISmartPrefab_TournamentEndPopup : iGUISmartPrefab_TournamentEndPopupBase
{
    /// <summary>
    /// The full-size popup shows two rows after the top three.
    /// </summary>
    protected override int AdditionalPlacesCount()
    {
        return 2;
    }
}
