/*
 * Holds a sale button and two sale labels, but Init and the click handler do nothing.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_SalePanel : SmartObjectBase
{
	[HideInInspector]
	public iGUIButton saleButton;
	[HideInInspector]
	public iGUILabel saleLabel;
	[HideInInspector]
	public iGUILabel salePercentLabel;

	protected override void Init ()
	{
	}

	public void OnSaleButtonClick(iGUIElement caller)
	{
	}
}
