/*
 * Visitor version of the lake cell that shows only a fish and colours the panel by the fish
 * amount. Init paints the panel blue, and SetFishImage lazily creates the fish prefab and then
 * recolours the panel.
 */
using UnityEngine;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjLakeCellObjectVisitor : SmartObjectBase
{
	[HideInInspector]
	public iGUI.iGUIPanel objLakeCellObjectPanel;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoObjFishSmall;

	private iGUI.SmartPrefab<iGUISmartPrefab_ObjFishSmallObjectVisitor> m_fishObject;

	private static Color PANEL_NOT_OWNED_COLOR = Color.white;
	private static Color PANEL_PURCHASED_COLOR = new Color(0.3254902f, 0.7921569f, 1f, 1f);

	protected override void Init()
	{
		base.Init();

		objLakeCellObjectPanel.setBackgroundColor(PANEL_PURCHASED_COLOR);
	}

	public void Reset()
	{
	}

	public void SetFishImage(string name, Asset image, FishSpeciesAmount amount)
	{
		if (m_fishObject == null)
		{
			m_fishObject = iGUI.SmartPrefab<iGUISmartPrefab_ObjFishSmallObjectVisitor>.Create(gizmoObjFishSmall);
			m_fishObject.GuiElement.setPosition(new Vector2(0, 0.5f));
			m_fishObject.GuiElement.setWidth(1);
		}
		m_fishObject.Script.SetFishFromAsset(name, image, amount);

		// none turns the panel white; small, normal and abundant all turn it blue, unlike the
		// owner cell's view-only mode, which treats small as white; any other value leaves the
		// colour unchanged.
		switch (amount)
		{
		case FishSpeciesAmount.none:
			objLakeCellObjectPanel.setBackgroundColor(PANEL_NOT_OWNED_COLOR);
			break;
		case FishSpeciesAmount.small:
		case FishSpeciesAmount.normal:
		case FishSpeciesAmount.abundant:
			objLakeCellObjectPanel.setBackgroundColor(PANEL_PURCHASED_COLOR);
			break;
		}
	}
}
