/*
 * Compact variant of the income display that keeps no cache. Each SetValue call rewrites the
 * amount, loads the small currency icon and resizes the image to that texture.
 */
using UnityEngine;
using iGUI;
using SocialFishing;

public class iGUISmartPrefab_IncomeSmallResourceObject : SmartObjectBase
{
	[HideInInspector]
	public iGUIContainer incomeSmallResourceContainer;
	[HideInInspector]
	public iGUILabel incomeCountLabel;
	[HideInInspector]
	public iGUIImage currencyImage;

	public void SetValue(string amount, Currency currency)
	{
		incomeCountLabel.label.text = amount;
		currencyImage.image = CurrencyIconResourceLoader.GetTextureForCurrency(currency, CurrencyResourceSize.Small);

        iGUISocialFishingHelper.AdjustImageSizeByTextureSize(currencyImage);
	}

}
