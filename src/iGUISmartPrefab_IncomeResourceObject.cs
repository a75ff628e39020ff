/*
 * Shows an income amount next to its currency icon. The last amount and currency are cached, so
 * SetValue rewrites the label, reloads the medium icon or resizes the image only when something
 * has changed. SetDisabledView dims the whole container and fades the label's shadow.
 */
using UnityEngine;
using iGUI;
using SocialFishing;

public class iGUISmartPrefab_IncomeResourceObject : SmartObjectBase, ICurrencyLabel
{
	[HideInInspector]
	public iGUIContainer incomeResourceContainer;
	[HideInInspector]
	public iGUILabel incomeCountLabel;
	[HideInInspector]
	public iGUIImage currencyImage;

	private string m_currentAmount;
	/// <summary>
	/// A null value means no icon has been loaded yet, so the first SetValue call always loads one.
	/// </summary>
	private Currency? m_currentCurrency;

	public void SetValue(string amount, Currency currency)
	{
		bool needAdjustSize = false;
		if (m_currentAmount != amount)
		{
			incomeCountLabel.label.text = amount;
			m_currentAmount = amount;
			needAdjustSize = true;
		}

		if (m_currentCurrency == null || m_currentCurrency != currency)
		{
			currencyImage.image = CurrencyIconResourceLoader.GetTextureForCurrency(currency, CurrencyResourceSize.Medium);

			m_currentCurrency = currency;
			needAdjustSize = true;
		}

		// The image is resized from the texture size after either change, so the new icon keeps
		// its native dimensions.
		if (needAdjustSize)
			iGUISocialFishingHelper.AdjustImageSizeByTextureSize(currencyImage);
	}

	public void SetDisabledView(bool disabled)
	{
		// The shadow colour is changed on a local copy and then written back to the label.
		var color = incomeCountLabel.shadowColor;
		if (disabled)
		{
			// In the disabled view the container is drawn at 0.4 opacity and the shadow at 0.33
			// alpha. The enabled view restores both to 1.
			incomeResourceContainer.setOpacity(0.4f);
			color.a = 0.33f;
		}
		else
		{
			incomeResourceContainer.setOpacity(1.0f);
			color.a = 1.0f;
		}

		incomeCountLabel.shadowColor = color;
	}
}
