/*
 * Sponsor tile that raises a Clicked event when its button is pressed and serves as a dialog root
 * through its panel. SetInfo stores SponsorID and ReputationNeeded so that a Clicked handler can
 * read them from the sender, and it shows the name and portrait. SetHint toggles the orange help
 * panel.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjSponsorObject : SmartObjectBase, IDialog
{
	public enum Hint
	{
		New,
		None
	}

	public string SponsorID { get; private set; }
	public float ReputationNeeded { get; private set; }

	[HideInInspector]
	public iGUI.iGUIImage image1;
	[HideInInspector]
	public iGUI.iGUIPanel objSponsorObjectPanel;
	[HideInInspector]
	public iGUI.iGUIButton button;
	[HideInInspector]
	public iGUI.iGUIContainer imagePortrait;
	[HideInInspector]
	public iGUI.iGUILabel labelName;
	[HideInInspector]
	public iGUI.iGUIPanel panelHelpOrange;

	public event SmartObjectEventHandler Clicked;

	protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(button, OnButtonClick);
	}

	/// <summary>
	/// The tile itself is passed as the sender, which lets handlers read the SponsorID and
	/// ReputationNeeded stored by SetInfo.
	/// </summary>
	private void OnButtonClick(iGUI.iGUIElement caller)
	{
		if (Clicked != null)
		{
			Clicked(this);
		}
	}

	public iGUIElement GetRootElement()
	{
		return objSponsorObjectPanel;
	}

	/// <summary>
	/// OnShow and OnHide take no action here.
	/// </summary>
	public void OnShow()
	{
	}

	public void OnHide()
	{
	}

	public void SetInfo(string name, Asset picture, string sponsorID, float reputationNeeded)
	{
		SponsorID = sponsorID;
		ReputationNeeded = reputationNeeded;

		labelName.label.text = name;

		// The portrait is drawn centred without scaling.
		iGUIImageProxy iconWrap = iGUIImageProxy.CreateImageProxy(imagePortrait);
		iconWrap.LoadImageFromAsset(picture, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
	}

	public void SetHint(Hint hint)
	{
		// Hint.None hides the orange panel and Hint.New shows it.
		if (hint == Hint.None)
		{
			panelHelpOrange.enabled = false;
		}
		else if (hint == Hint.New)
		{
			panelHelpOrange.enabled = true;
		}
	}
}
