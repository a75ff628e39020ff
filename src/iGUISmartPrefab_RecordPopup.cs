/*
 * Sets up the base record popup with two extra places and the "big" cup icon.
 */
using iGUI;

public class iGUISmartPrefab_RecordPopup : iGUISmartPrefab_RecordPopupBase
{
    protected override int AdditionalPlacesCount()
    {
        return 2;
    }

    protected override string CupIconSizeString()
    {
        return "big";
    }
}
