/*
 * Short lake cell that shows a title, an income bonus and a done tick, styled by whether
 * currentCount has reached totalCount. Init creates the bonus prefab, so it must run before
 * SetValues.
 */
using UnityEngine;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjLakeCellShortObject : SmartObjectBase 
{
	public enum Background
	{
		ViewOnly,
		Available
	}

	[HideInInspector]
	public iGUI.iGUIPanel objLakeCellObjectPanel;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoObjResourceIncome;
	[HideInInspector]
	public iGUI.iGUIImage imageDone;
	[HideInInspector]
	public iGUI.iGUILabel labelCount;
	[HideInInspector]
	public iGUI.iGUILabel labelText;

	private iGUI.SmartPrefab<iGUISmartPrefab_IncomeResourceObject> m_resourceBonus;

	private static Color PANEL_VIEW_ONLY_COLOR = Color.white;
	private static Color PANEL_AVAILABLE_COLOR = new Color(0.3254902f, 0.7921569f, 1f, 1f);

	protected override void Init()
	{
		base.Init();

		m_resourceBonus = iGUI.SmartPrefab<iGUISmartPrefab_IncomeResourceObject>.Create(gizmoObjResourceIncome);
		m_resourceBonus.GuiElement.setPosition(new Vector2(1f, 0.5f));
	}

	public void SetValues(string title, int currentCount, int totalCount, string bonusAmount, iGUI.Currency bonusCurrency)
	{
		labelText.label.text = title;
		// Color is a struct, so this is a copy; its alpha is changed in either branch and only
		// takes effect when it is assigned back after the if.
		var textShadowColor = labelText.shadowColor;

		// The count label is hidden on every call, and the counts are used only for the comparison
		// below.
		labelCount.enabled = false;
		m_resourceBonus.Script.SetValue(bonusAmount, bonusCurrency);

		// For example, 3 of 5 gives the faded look (text opacity 0.4, shadow alpha 0.3, white
		// panel, tick hidden); 5 of 5, or 6 of 5, shows the tick, full opacity and the blue panel.
		if (currentCount < totalCount)
		{
			imageDone.enabled = false;
			m_resourceBonus.Script.SetDisabledView(true);
			objLakeCellObjectPanel.setBackgroundColor(PANEL_VIEW_ONLY_COLOR);
			labelText.setOpacity(0.4f);
			textShadowColor.a = 0.3f;
		}
		else
		{
			imageDone.enabled = true;
			m_resourceBonus.GuiElement.opacity = 1;
			m_resourceBonus.Script.SetDisabledView(false);
			objLakeCellObjectPanel.setBackgroundColor(PANEL_AVAILABLE_COLOR);
			labelText.setOpacity(1);
			textShadowColor.a = 1;
		}
		labelText.shadowColor = textShadowColor;
	}
}
