/*
 * Shows or hides the visiting-panel container and fills its label with translated text that
 * includes the visited friend's name.
 */
using UnityEngine;
using SocialFishing;
using iGUI;

public class iGUISmartPrefab_VisitingPanel : SmartObjectBase {
	
	#region SmartPrefab code	
	[HideInInspector]
	public iGUIContainer visitingPanelContainer;
	[HideInInspector]
	public iGUILabel visitingLabel;
	#endregion

	protected override void Init () {
		
	}
	
	public void Show()
	{
		visitingPanelContainer.enabled = true;
	}
	
	public void Hide()
	{
		visitingPanelContainer.enabled = false;
	}
		
	/// <summary>
	/// The name is passed as an argument to the localized "IDS_FRIEND_VISIT_LABEL" string.
	/// </summary>
	public void SetHostName (string friendName)
    {
        visitingLabel.label.text = SocialFishing.Localization.Translate("IDS_FRIEND_VISIT_LABEL", friendName);
    }
}
