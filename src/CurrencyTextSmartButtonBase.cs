using System;
using UnityEngine;
using iGUI;

/// <summary>
/// Button showing a caption and an amount with its currency icon.
/// </summary>
public class CurrencyTextSmartButtonBase : TextSmartButtonBase, ICurrencyLabel
{
    [NonSerialized]
    private iGUIButton button;

    [NonSerialized]
    private iGUILabel textLabel;

    [NonSerialized]
    private iGUILabel amountLabel;

    [NonSerialized]
    private iGUIImage currencyImage;

    [NonSerialized]
    private iGUIContainer layoutContainer;

    private CurrencyResourceSize m_imageSize;

    /// <summary>
    /// Sealed so that base.Init receives the button and label already bound by this class's Init.
    /// </summary>
    protected sealed override void BindComponents(out iGUIButton button, out iGUILabel textLabel)
    {
        button = this.button;
        textLabel = this.textLabel;
    }

    /// <summary>
    /// By default the script's fields of these names and small icons.
    /// </summary>
    protected virtual void BindComponents(out iGUIButton button, out iGUILabel textLabel, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = BindComponent<iGUIButton>("button");
        textLabel = BindComponent<iGUILabel>("buttonLabel");
        amountLabel = BindComponent<iGUILabel>("buttonMoneyLabel");
        currencyImage = BindComponent<iGUIImage>("currencyIcon");
        imageSize = CurrencyResourceSize.Small;
        layoutContainer = BindComponent<iGUIContainer>("moneyLayout");
    }

    protected override void Init()
    {
        BindComponents(out button, out textLabel, out amountLabel, out currencyImage, out m_imageSize, out layoutContainer);
        base.Init();
    }

    public void SetValue(string amount, Currency currency)
    {
        CurrencySmartButtonBase.ShowAmount(amountLabel, currencyImage, layoutContainer, amount, currency, m_imageSize);
    }

    public void SetLabel(string text, string amount, Currency currency)
    {
        SetLabel(text);
        SetValue(amount, currency);
    }
}
