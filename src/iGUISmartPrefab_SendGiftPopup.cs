using UnityEngine;
using iGUI;

public class iGUISmartPrefab_SendGiftPopup : MonoBehaviour 
{
	[HideInInspector]
	public iGUIPanel sendGiftPopup;
	[HideInInspector]
	public iGUIButton sendGiftCrossButton;
	[HideInInspector]
	public iGUIButton giftNextButton;
	[HideInInspector]
	public iGUIButton giftNextPageButton;
	[HideInInspector]
	public iGUIButton giftPrevButton;
	[HideInInspector]
	public iGUIButton giftPrevPageButton;
	[HideInInspector]
	public iGUIScrollView giftSV;
	
	/// <summary>
	/// Holds the most recently awoken popup, so a second copy replaces the first.
	/// </summary>
	private static iGUISmartPrefab_SendGiftPopup instance;
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Returns null until some popup has run Awake.
	/// </summary>
	public static iGUISmartPrefab_SendGiftPopup getInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// The close button is wired in Start instead of Awake, so clicks only reach this handler after
	/// the first frame.
	/// </summary>
	public void Start()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(sendGiftCrossButton, OnCrossButtonClick);
	}
	
	public void OnCrossButtonClick(iGUIElement caller)
	{
	}
}
