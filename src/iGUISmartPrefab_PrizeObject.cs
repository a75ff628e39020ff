/*
 * Shows a small prize with its amount in labelName and its icon in prizeIconImage. Currency icons
 * use the big-size resource name from CurrencyIconResourceLoader, unscaled. Item icons come from
 * catalog assets, scaled to fit.
 */
using iGUI;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

public class iGUISmartPrefab_PrizeObject : SmartObjectBase {
	
	[HideInInspector]
	public iGUIContainer prizeContainer;
	
	[HideInInspector]
	public iGUILabel labelName;
	
	[HideInInspector]
	public iGUIContainer prizeIconImage;

	public void SetResourceIcon(iGUI.Currency currency)
	{
		var resourceName = CurrencyIconResourceLoader.GetResourceNameForCurrency(currency, CurrencyResourceSize.Big);
		iGUIImageProxy.CreateImageProxyFromResources(resourceName, prizeIconImage, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
	}
	
	public void SetItemIcon(Asset image)
	{
		iGUIImageProxy.CreateImageProxyFromAsset(image, prizeIconImage, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFit);
	}
	
	public void SetAmount(string amount)
	{
		labelName.label.text = amount;
	}
}
