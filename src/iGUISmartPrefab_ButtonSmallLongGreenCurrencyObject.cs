/*
 * Long small green button with a caption, an amount and a currency icon, bound to
 * CurrencyTextSmartButtonBase through BindComponents.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject : CurrencyTextSmartButtonBase
{
    [HideInInspector]
    public iGUIContainer buttonSmallGreenCurrencyContainer;
    [HideInInspector]
    public iGUIButton button;
    [HideInInspector]
    public iGUILabel buttonLabel;
    [HideInInspector]
    public iGUILabel buttonMoneyLabel;
    [HideInInspector]
    public iGUIImage currencyIcon;

    protected override void BindComponents(
        out iGUIButton button, out iGUILabel textLabel, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = this.button;
        textLabel = this.buttonLabel;
        amountLabel = this.buttonMoneyLabel;
        currencyImage = this.currencyIcon;
        imageSize = CurrencyResourceSize.Small;
        // Passes null as the layout container, unlike the popup yellow and small currency buttons,
        // so the base receives no container from this prefab.
        layoutContainer = null;
    }
}
