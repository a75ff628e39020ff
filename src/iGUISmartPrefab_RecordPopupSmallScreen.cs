/*
 * Small-screen records popup: one extra row beyond the top three and "mini" cup icons.
 */
using UnityEngine;

public class iGUISmartPrefab_RecordPopupSmallScreen : iGUISmartPrefab_RecordPopupBase
{
    protected override int AdditionalPlacesCount()
    {
        return 1;
    }

    protected override string CupIconSizeString()
    {
        return "mini";
    }
}
