using UnityEngine;
using iGUI;

/// <summary>
/// Big button with a caption and an amount with its currency icon (sell and release on the fishing result;
/// the very long green and red buttons have the same parts).
/// </summary>
public class iGUISmartPrefab_ButtonBigCurrencyObject : CurrencyTextSmartButtonBase
{
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel ButtonLabel;
    [HideInInspector]
    public iGUIContainer moneyLayout;
    [HideInInspector]
    public iGUILabel ButtonMoneyLabel;
    [HideInInspector]
    public iGUIImage CurrencyIcon;

    /// <summary>
    /// Big buttons use the medium currency icon; moneyLayout is the container the base class lays
    /// out.
    /// </summary>
    protected override void BindComponents(out iGUIButton button, out iGUILabel textLabel, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = Button;
        textLabel = ButtonLabel;
        amountLabel = ButtonMoneyLabel;
        currencyImage = CurrencyIcon;
        imageSize = CurrencyResourceSize.Medium;
        layoutContainer = moneyLayout;
    }
}
