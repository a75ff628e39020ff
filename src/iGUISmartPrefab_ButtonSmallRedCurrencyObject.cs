/*
 * Small red button that shows only an amount and a currency icon, wired to CurrencySmartButtonBase
 * through BindComponents.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonSmallRedCurrencyObject : CurrencySmartButtonBase
{
    [HideInInspector]
    public iGUIButton button;
    [HideInInspector]
    public iGUILabel ButtonMoneyLabel;
    [HideInInspector]
    public iGUIImage CurrencyIcon;
    [HideInInspector]
    public iGUIContainer layoutContainer;

    protected override void BindComponents(out iGUIButton button, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = this.button;
        amountLabel = this.ButtonMoneyLabel;
        currencyImage = CurrencyIcon;
        imageSize = CurrencyResourceSize.Small;
        // Hands over its own layoutContainer field together with the Small icon size; this. keeps
        // the out parameter from being read while unassigned.
        layoutContainer = this.layoutContainer;
    }
}
