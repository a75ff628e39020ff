/// <summary>
/// Very long red button with a caption and a price, for a purchase that is still locked.
/// </summary>
public class iGUISmartPrefab_ButtonBigRedVeryLongCurrencyObject : iGUISmartPrefab_ButtonBigCurrencyObject
{
}
