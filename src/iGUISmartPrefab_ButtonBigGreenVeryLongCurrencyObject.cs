/// <summary>
/// Very long green button with a caption and a price (buy a lake that can be bought).
/// </summary>
public class iGUISmartPrefab_ButtonBigGreenVeryLongCurrencyObject : iGUISmartPrefab_ButtonBigCurrencyObject
{
}
