/// <summary>
/// Small-screen variant that shows one standings row after the top three.
/// </summary>
public class iGUISmartPrefab_TournamentEndPopupSmallScreen : iGUISmartPrefab_TournamentEndPopupBase
{
    protected override int AdditionalPlacesCount()
    {
        return 1;
    }
}
