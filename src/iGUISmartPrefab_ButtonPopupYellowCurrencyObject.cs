/*
 * Yellow popup button with a caption, an amount and a currency icon. BindComponents hands six
 * components to CurrencyTextSmartButtonBase, and every out parameter must be assigned before it
 * returns.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonPopupYellowCurrencyObject : CurrencyTextSmartButtonBase
{
    [HideInInspector]
    public iGUIContainer buttonPopupYellowCurrencyObjectContainer;
    [HideInInspector]
    public iGUIContainer moneyLayout;
    [HideInInspector]
    public iGUILabel ButtonMoneyLabel;
    [HideInInspector]
    public iGUIImage CurrencyIcon;
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel ButtonLabel;

    protected override void BindComponents(out iGUIButton button, out iGUILabel textLabel, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = Button;
        textLabel = ButtonLabel;
        amountLabel = ButtonMoneyLabel;
        currencyImage = CurrencyIcon;
        // Unlike the long currency buttons, which pass null, this one passes a real layout
        // container, moneyLayout, together with the Small icon size.
        imageSize = CurrencyResourceSize.Small;
        layoutContainer = moneyLayout;
    }
}
