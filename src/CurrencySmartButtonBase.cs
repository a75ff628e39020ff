using System;
using UnityEngine;
using iGUI;
using SocialFishing;

/// <summary>
/// Button showing an amount with its currency icon.
/// </summary>
public class CurrencySmartButtonBase : SmartButtonBase, ICurrencyLabel
{
    private const float ICON_SPACING = 4f;

    [NonSerialized]
    private iGUIButton button;

    [NonSerialized]
    private iGUILabel amountLabel;

    [NonSerialized]
    private iGUIImage currencyImage;

    [NonSerialized]
    private iGUIContainer layoutContainer;

    private CurrencyResourceSize m_imageSize;

    /// <summary>
    /// Sealed so that base.Init receives the button already bound by this class's Init.
    /// </summary>
    protected sealed override void BindComponents(out iGUIButton button)
    {
        button = this.button;
    }

    /// <summary>
    /// By default the script's fields of these names and small icons.
    /// </summary>
    protected virtual void BindComponents(out iGUIButton button, out iGUILabel amountLabel, out iGUIImage currencyImage, out CurrencyResourceSize imageSize, out iGUIContainer layoutContainer)
    {
        button = BindComponent<iGUIButton>("button");
        amountLabel = BindComponent<iGUILabel>("buttonMoneyLabel");
        currencyImage = BindComponent<iGUIImage>("currencyIcon");
        imageSize = CurrencyResourceSize.Small;
        layoutContainer = BindComponent<iGUIContainer>("layoutContainer");
    }

    protected override void Init()
    {
        BindComponents(out button, out amountLabel, out currencyImage, out m_imageSize, out layoutContainer);
        base.Init();
    }

    public void SetValue(string amount, Currency currency)
    {
        ShowAmount(amountLabel, currencyImage, layoutContainer, amount, currency, m_imageSize);
    }

    /// <summary>
    /// Writes the amount and loads the icon; with a layout container the amount and then the icon
    /// are centred side by side in it (unscaled units, as positionAndSize).
    /// </summary>
    internal static void ShowAmount(iGUILabel amountLabel, iGUIImage currencyImage, iGUIContainer layoutContainer, string amount, Currency currency, CurrencyResourceSize size)
    {
        amountLabel.label.text = amount;
        currencyImage.image = CurrencyIconResourceLoader.GetTextureForCurrency(currency, size);
        if (layoutContainer == null || currencyImage.image == null)
            return;

        iGUISocialFishingHelper.AdjustImageSizeByTextureSize(currencyImage);
        float scale = layoutContainer.root.dpiScale;
        float textWidth = amountLabel.style.CalcSize(amountLabel.label).x / scale;
        float left = (layoutContainer.rect.width / scale - textWidth - ICON_SPACING - currencyImage.image.width) / 2;
        amountLabel.setWidth(textWidth);
        amountLabel.setX(left);
        currencyImage.setX(left + textWidth + ICON_SPACING);
    }
}
